/*
 * Pairs a date with a build number parsed from a version string.
 */
using System;

namespace DORRAZO.Configuration.Internal
{
    internal class VersionData
    {
        public DateTime Date { get; set; }
        public int Build { get; set; }
    }
}
