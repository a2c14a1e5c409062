/*
 * Supplies a fixed set of named move types, each wrapping a short code string in Value.
 */
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory
{
    public class MoveType
    {
        /// <summary>
        /// The private constructor means instances come only from the static properties below.
        /// </summary>
        private MoveType(String value)
        {
            Value = value;
        }

        public String Value { get; set; }

        /// <summary>
        /// Each getter builds a new instance on every read, and the class declares no equality
        /// override. So two reads of the same property give distinct objects whose Value strings
        /// are equal.
        /// </summary>
        public static MoveType POSTING
        {
            get { return new MoveType("POSTIN"); }
        }

        public static MoveType REL10PLUS
        {
            get { return new MoveType("REL10+"); }
        }

        public static MoveType REL10LESS
        {
            get { return new MoveType("REL<10"); }
        }

        public static MoveType ISOLATED_POSTING
        {
            get { return new MoveType("ISOPOS"); }
        }

        public static MoveType INIT_ENROLL
        {
            get { return new MoveType("ENROLM"); }
        }

        public static MoveType JUNIOR_SERVICE_COUPLE
        {
            get { return new MoveType("JUNCOP"); }
        }

        public static MoveType UNACCOMPANIED
        {
            get { return new MoveType("UNACCO"); }
        }

        public static MoveType INTERNATIONAL
        {
            get { return new MoveType("INTMOV"); }
        }
    }
}
