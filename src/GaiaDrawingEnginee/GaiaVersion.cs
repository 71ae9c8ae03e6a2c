/*
 * Holds the engine's version number and its text form as constants.
 */
using UnityEngine;

namespace GaiaDrawingEnginee {
    public class GaiaVersion {
        public const int Version = 1;
        public const string VersionDescription = "1.0";
    }
}
