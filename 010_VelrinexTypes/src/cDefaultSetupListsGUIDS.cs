/*
 * Holds one GUID-formatted constant, Default, for a setup list.
 */
using System;

namespace Velrinex.Types
{
    public static class cDefaultSetupListsGUIDS
    {
        public const String Default = "6fb35788-f47f-4d9a-b4d7-a0190fdf1191"; // SetupSections
    }
}
