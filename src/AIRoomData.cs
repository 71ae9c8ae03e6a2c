/*
 * Container holding a list of AIRoomS entries, created empty on construction.
 */
using System.Collections.Generic;

    public class AIRoomData
    {
        public List<AIRoomS> AIRoomS = new List<AIRoomS>();
    }
