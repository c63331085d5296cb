/*
 * Timer that waits about 1000 ms and then scrolls a document by 0.002 per elapsed millisecond on
 * each update. It turns on the document's autoScroll at construction and reports finished once
 * that flag becomes false.
 */
using Microsoft.Xna.Framework;
using Game1.Graphics.Relation;
using Game1.GameState;

namespace Game1.Timer
{
    class AutoScroller : Timer.abs
    {
        Document document;
        int wait = 1000;
        public AutoScroller(Game1.GameState.Abs state, Document doc)
        {
            this.document = doc;
            this.document.autoScroll = true;
            baseInit(1000, state);
        }

        public override bool Time_Update(int DeltaTime_Ms)
        {
            if (wait > 0)
            {
                wait -= DeltaTime_Ms;
            }
            else
            {
                document.MoveScroller(0.002f * DeltaTime_Ms);
            }

            return !document.autoScroll;

        }
    }
}
