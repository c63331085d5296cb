/*
 * Names the dialogs the handler can show; NoDialog = 0 is the enum's default value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Game1.Graphics;

namespace Game1.GameState
{
    public enum DialogeType { NoDialog = 0, ExitMain, ExitGame, Need2Players, NoLive, BuyOrDie };

}
