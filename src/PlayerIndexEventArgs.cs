/*
 * Carries the index of the player who raised a menu event; it is set once in the constructor and
 * exposed read-only, so handlers can hand follow-up screens to that same player.
 */
using System;
using Microsoft.Xna.Framework;

namespace BailoutExtreme
{
    class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }
        
        public PlayerIndex PlayerIndex
           {
                   get
                       {
                           return playerIndex;
                       }
           }
    }
}
