/*
 * Holds a fixed table of appointment reminder choices, each a GUID string paired with a display
 * label, running from "0 min" up to "2 weeks". The public constants give callers each GUID at
 * compile time. The static constructor fills the shared Items list with one
 * cORG_AppointmentReminder per constant, in ascending order of lead time. Reading Items runs the
 * static constructor first, so the list is filled before any caller sees it. Reading a constant
 * alone does not run it, since constants are inlined where they are used.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// Declared abstract and given only static members, so it is never instantiated and serves
    /// purely as a lookup holder.
    /// </summary>
    public abstract class cORG_AppointmentReminders
    {
        /// <summary>
        /// Each constant's value must match the literal passed for the same entry in the static
        /// constructor; the list is built from those literals rather than from the constants, so
        /// changing one without the other leaves the constant pointing at no list entry.
        /// </summary>
        public const string min0 = "56ffcadd-0106-471a-bd1a-949dacf5b384";
        public const string min5 = "c814ae98-00b3-4c73-82a8-ad50b9f10a6d";
        public const string min10 = "db584a52-d8bc-4c3a-aceb-b99e44e84c13";
        public const string min15 = "81b84da2-58f7-4a22-a028-f3f13f71b9af";
        public const string min30 = "9d66482f-9f66-4cc8-b483-65fea62b509d";
        public const string min45 = "bcd19821-5830-4a72-9ae5-486076ea32e8";
        public const string h1 = "4d3476ed-a1a1-4b8a-864b-7b3c33ff23df";
        public const string h2 = "7aac1bd3-9e46-4e66-a910-977988c94f20";
        public const string h3 = "5d4b5888-3b4b-4139-9e6c-39d674baa405";
        public const string h4 = "b219e5db-ae4a-4a6b-a221-4e6ea0bb959b";
        public const string h5 = "b8a60e7b-5ff2-4a4f-9bc7-d26fe93462b0";
        public const string h6 = "a30a3401-ee58-44cf-9fc5-cce710e561d9";
        public const string h7 = "1ed57c03-7f17-4328-b981-b217140a1442";
        public const string h8 = "6a79533d-e19d-4b77-b661-607ffda28206";
        public const string h9 = "9b06631c-089c-4bb9-8130-1de2711b6c78";
        public const string h10 = "d7b13c76-4934-48b2-ab92-d86f98723be4";
        public const string h11 = "0db99730-451f-45f5-9866-ab7dd634d8e6";
        /// <summary>
        /// The static constructor pairs the GUID held by this constant with the "12 hours" label.
        /// </summary>
        public const string d0_5 = "42b984ce-a4fd-4504-a54b-a55d65789e59";
        public const string h18 = "7a87fc28-e415-4fd7-a141-94fa4a2e8b29";
        public const string d1 = "14d017ee-e863-4996-9701-80698f0055c7";
        public const string d2 = "bfcfc10c-fa6d-499d-be5f-57f7ad5ee0a2";
        public const string d3 = "cc425c54-5a6c-483e-9e5f-b77fc0094591";
        public const string d4 = "13d50164-e407-4b86-894a-3c057a2ba7ab";
        public const string w1 = "43d712b6-d80e-4680-9e26-5025f16abe35";
        public const string w2 = "6b311e4a-f74d-4aea-b442-4705fb921b05";
        /// <summary>
        /// Runs once, before the first access to Items; the _Items field initializer has already
        /// run by then, so Add never meets a null list. Entries go in ascending order of lead time,
        /// so index 0 is "0 min" and index 24 is "2 weeks".
        /// </summary>
        static cORG_AppointmentReminders()
        {
            Items.Add(new cORG_AppointmentReminder("56ffcadd-0106-471a-bd1a-949dacf5b384", "0 min"));
            Items.Add(new cORG_AppointmentReminder("c814ae98-00b3-4c73-82a8-ad50b9f10a6d", "5 min"));
            Items.Add(new cORG_AppointmentReminder("db584a52-d8bc-4c3a-aceb-b99e44e84c13", "10 min"));
            Items.Add(new cORG_AppointmentReminder("81b84da2-58f7-4a22-a028-f3f13f71b9af", "15 min"));
            Items.Add(new cORG_AppointmentReminder("9d66482f-9f66-4cc8-b483-65fea62b509d", "30 min"));
            Items.Add(new cORG_AppointmentReminder("bcd19821-5830-4a72-9ae5-486076ea32e8", "45 min"));
            Items.Add(new cORG_AppointmentReminder("4d3476ed-a1a1-4b8a-864b-7b3c33ff23df", "1 hour"));
            Items.Add(new cORG_AppointmentReminder("7aac1bd3-9e46-4e66-a910-977988c94f20", "2 hours"));
            Items.Add(new cORG_AppointmentReminder("5d4b5888-3b4b-4139-9e6c-39d674baa405", "3 hours"));
            Items.Add(new cORG_AppointmentReminder("b219e5db-ae4a-4a6b-a221-4e6ea0bb959b", "4 hours"));
            Items.Add(new cORG_AppointmentReminder("b8a60e7b-5ff2-4a4f-9bc7-d26fe93462b0", "5 hours"));
            Items.Add(new cORG_AppointmentReminder("a30a3401-ee58-44cf-9fc5-cce710e561d9", "6 hours"));
            Items.Add(new cORG_AppointmentReminder("1ed57c03-7f17-4328-b981-b217140a1442", "7 hours"));
            Items.Add(new cORG_AppointmentReminder("6a79533d-e19d-4b77-b661-607ffda28206", "8 hours"));
            Items.Add(new cORG_AppointmentReminder("9b06631c-089c-4bb9-8130-1de2711b6c78", "9 hours"));
            Items.Add(new cORG_AppointmentReminder("d7b13c76-4934-48b2-ab92-d86f98723be4", "10 hours"));
            Items.Add(new cORG_AppointmentReminder("0db99730-451f-45f5-9866-ab7dd634d8e6", "11 hours"));
            Items.Add(new cORG_AppointmentReminder("42b984ce-a4fd-4504-a54b-a55d65789e59", "12 hours"));
            Items.Add(new cORG_AppointmentReminder("7a87fc28-e415-4fd7-a141-94fa4a2e8b29", "18 hours"));
            Items.Add(new cORG_AppointmentReminder("14d017ee-e863-4996-9701-80698f0055c7", "1 day"));
            Items.Add(new cORG_AppointmentReminder("bfcfc10c-fa6d-499d-be5f-57f7ad5ee0a2", "2 day"));
            Items.Add(new cORG_AppointmentReminder("cc425c54-5a6c-483e-9e5f-b77fc0094591", "3 day"));
            Items.Add(new cORG_AppointmentReminder("13d50164-e407-4b86-894a-3c057a2ba7ab", "4 day"));
            Items.Add(new cORG_AppointmentReminder("43d712b6-d80e-4680-9e26-5025f16abe35", "1 week"));
            Items.Add(new cORG_AppointmentReminder("6b311e4a-f74d-4aea-b442-4705fb921b05", "2 weeks"));
        }
        /// <summary>
        /// The one list shared by every caller; Items has no setter, but the list itself is
        /// mutable, so an Add or Remove made through Items changes what every later reader sees.
        /// </summary>
        private static List<cORG_AppointmentReminder> _Items = new List<cORG_AppointmentReminder>();
        public static List<cORG_AppointmentReminder> Items {
            get { return _Items; }
        }
    }
}
