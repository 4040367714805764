/*
 * Groups score values and player names; in a default instance both lists are null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace BailoutExtreme {
    public struct High_Score {
        public List<int> Values;
        public List<string> PlayerNames;
    };
}
