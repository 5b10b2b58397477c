/*
 * Holds one GUID-formatted constant, Sales, for a setup section.
 */
using System;

namespace Velrinex.Types
{
    public static class cDefaultSetupSectionsGUIDS
    {
        public const String Sales = "6fb35788-c1cd-4d9a-b4d7-a0190fdf1191"; // SetupSections
    }
}
