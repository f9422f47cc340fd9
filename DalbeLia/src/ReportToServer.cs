/*
 * Data classes with no behavior that carry a program instance's identity, versions and errors,
 * together with lists of usage records and command activity, as one report object.
 */
using System;
using System.Collections.Generic;

namespace DalbeLia
{
    public class ReportToServer
    {
        /// <summary>
        /// One record of the program being used, with its time kept in UTC.
        /// </summary>
        public class LastUsedInfo
        {
            public string OrgName { get; set; }
            public string OsVersion { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string ProgramVersion { get; set; }
            public DateTime LastUsedUTC { get; set; }
        }


        /// <summary>
        /// One command event with its UTC time, who ran it and the contest fields it concerns.
        /// </summary>
        public class Activity
        {
            public DateTime TimeStampUTC { get; set; }
            public string CommandName { get; set; }
            public string ProgramName { get; set; }
            public string OrgName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            public string ContestName { get; set; }
            public int ContestDateNumber { get; set; }
            public int FinalEntryDateNumber { get; set; }
            public string Note { get; set; }
        }

        public string OrgName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ProgramVersion { get; set; }
        public string OsVersion { get; set; }
        /// <summary>
        /// A single string rather than a list, so several errors have to be combined into it.
        /// </summary>
        public string Errors { get; set; }
        /// <summary>
        /// Neither list has an initializer, so both are null until assigned.
        /// </summary>
        public List<LastUsedInfo> LastUsedList { get; set; }
        public List<Activity> Activities { get; set; }

    }
}
