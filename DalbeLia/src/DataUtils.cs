/*
 * Copies public property values from one object to another by reflection, matching properties by
 * name. CopyCollection builds name lookups once and then creates and fills a new TDest for each
 * source item. CopyObject matches names again for each pair of objects and skips any property it
 * cannot set. DeepCopyObject first turns the source into a TDest by serializing it and reading it
 * back through Utils.ser, then copies that clone's properties onto an existing destination.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DalbeLia
{
    public class DataUtils
    {

        /// <summary>
        /// Names are lowercased, so the match ignores case, and a property is copied only when it
        /// is readable and writable on both types. Two properties whose names differ only by case,
        /// such as Id and ID, make Dictionary.Add throw. A value the destination property cannot
        /// accept makes SetValue throw, and nothing catches it here.
        /// </summary>
        public static void CopyCollection<TSource, TDest>(IEnumerable<TSource> SourceList, IList<TDest> DestList)
                                                            where TDest : new()
        {

            Type sourceType = typeof(TSource);
            Type destType = typeof(TDest);

            Dictionary<string, PropertyInfo> sourceProps = new Dictionary<string, PropertyInfo>();
            Dictionary<string, PropertyInfo> destProps = new Dictionary<string, PropertyInfo>();

            //get source props and build dictionary
            PropertyInfo[] pia = sourceType.GetProperties();
            foreach (PropertyInfo p in pia)
                if (p.CanRead && p.CanWrite)
                    sourceProps.Add(p.Name.ToLower(), p);

            //get dest props and build dictionary
            PropertyInfo[] pia2 = destType.GetProperties();
            foreach (PropertyInfo p in pia2)
                if (p.CanRead && p.CanWrite)
                    destProps.Add(p.Name.ToLower(), p);

            foreach (var item in SourceList)
            {
                TDest ndr = new TDest();

                foreach (string s in sourceProps.Keys)
                {
                    // Source properties with no destination counterpart are skipped, and
                    // destination properties with no source counterpart keep whatever the TDest
                    // constructor set.
                    if (destProps.ContainsKey(s))
                    {
                        object v = sourceProps[s].GetValue(item, null);
                        destProps[s].SetValue(ndr, v, null);

                    }
                }

                DestList.Add(ndr);
            }
        }





        public static void CopyObject(object Source, object Dest)
        {
            // A null on either side copies nothing and raises no error.
            if (Source == null || Dest == null) return;
            PropertyInfo[] srcProps = Source.GetType().GetProperties();
            PropertyInfo[] destProps = Dest.GetType().GetProperties();
            foreach (PropertyInfo p in destProps)
            {
                if (p.CanRead && p.CanWrite)
                {
                    foreach (PropertyInfo sp in srcProps)
                    {
                        // This match is case-sensitive, unlike CopyCollection, and break stops at
                        // the first source property with the same name.
                        if (sp.Name == p.Name)
                        {
                            // Any exception from reading or setting is caught, so a property with
                            // an incompatible type is left unchanged and copying goes on with the
                            // next one.
                            try { p.SetValue(Dest, sp.GetValue(Source, null), null); }
                            catch (Exception ex)
                            {
                                string msg = ex.Message;
                            }
                            break;
                        }
                    }

                }
            }
        }


        public static TDest DeepClone<TDest>(object src)
        {
            // src's runtime type need not be TDest, because its serialized form is read back as
            // TDest.
            return Utils.ser.Deserialize<TDest>(Utils.ser.Serialize(src));
        }


        public static T DeepClone<T>(T src)
        {
            // The cast to object selects the object overload, so this call does not recurse into
            // itself.
            return DeepClone<T>((object)src);
        }

        public static void DeepCopyObject<TSource, TDest>(TSource Source, TDest Dest)
        {
            DeepCopyObject<TSource, TDest>((object)Source, (object)Dest);
        }

        public static void DeepCopyObject<TSource, TDest>(object Source, object Dest)
        {
            if (Source == null || Dest == null) return;

            // The clone has type TDest, and its properties are copied onto Dest, so Dest keeps its
            // identity while taking the clone's values.
            CopyObject(DeepClone<TDest>(Source), Dest);
        }

    }
}
