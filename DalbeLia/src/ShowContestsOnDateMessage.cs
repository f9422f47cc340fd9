/*
 * Carries a date through the messenger so the calendar window lists that day's contests.
 */
using System;

namespace DalbeLia {
    public class ShowContestsOnDateMessage {
        public DateTime dt { get; set; }

        public ShowContestsOnDateMessage(DateTime dt) {
            this.dt = dt;
        }

        private ShowContestsOnDateMessage() {
        }
    }
}
