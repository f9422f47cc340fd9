/*
 * Both public methods read the current user's fields, using empty strings when there is no
 * profile, and pass a lambda to send. send runs that lambda on a thread-pool task with a service
 * client that it disposes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Sends the activity log and error reports to the contest server. The call is made in the
    /// background and a failure is dropped, so logging never holds up or breaks the caller.
    /// </summary>
    public static class Log
    {
        public const string ProgramName = "DalbeLia";

        public static void LogActivity(string commandName, string contestName, int contestDateNumber, int finalEntryDateNumber, string note)
        {
            // Catches failures in gathering the data or queuing the task; failures of the server
            // call itself are caught inside send.
            try
            {
                UserProfile user = DataService.ds.CurrentUserProfile;
                string orgName = user != null ? user.OrgName : string.Empty;
                string firstName = user != null ? user.FirstName : string.Empty;
                string lastName = user != null ? user.LastName : string.Empty;
                string email = user != null ? user.Email : string.Empty;
                send(client => client.LogActivity(XferKey.GenKey(), commandName, ProgramName, orgName, firstName, lastName, email, contestName, contestDateNumber, finalEntryDateNumber, note));
            }
            catch { }
        }

        public static void LogException(string context, Exception ex)
        {
            try
            {
                UserProfile user = DataService.ds.CurrentUserProfile;
                // Errors is the context, a newline, then the whole inner-exception chain; a null
                // exception leaves only the context and the newline.
                ReportToServer report = new ReportToServer
                {
                    OrgName = user != null ? user.OrgName : string.Empty,
                    FirstName = user != null ? user.FirstName : string.Empty,
                    LastName = user != null ? user.LastName : string.Empty,
                    ProgramVersion = typeof(Log).Assembly.GetName().Version.ToString(),
                    OsVersion = Utils.OsVersion,
                    Errors = context + Environment.NewLine + (ex == null ? string.Empty : ex.ToExpandedString()),
                    LastUsedList = new List<ReportToServer.LastUsedInfo>(),
                    Activities = new List<ReportToServer.Activity>()
                };
                // Serialized on the caller's thread, so the report is fixed before the background
                // task starts.
                string json = Utils.ser.Serialize(report);
                send(client => client.SaveReportToServerJson(XferKey.GenKey(), json));
            }
            catch { }
        }

        static void send(Action<WcfJson.WcfJsonClient> call)
        {
            Task.Run(() =>
            {
                try
                {
                    // The using block disposes the client whether the call returns or throws.
                    using (var client = ServiceClient.client)
                    {
                        call(client);
                    }
                }
                catch { }
            });
        }
    }
}
