/*
 * Countdown that runs its callback once UpDate has been called more than target times, so a target
 * of 160 fires on the 161st call. It then removes itself from game.waitList, so game must be set
 * before that call.
 */
using ClosedTunnel.Sprite.Page;

namespace ClosedTunnel.System3D.TimeLine
{
    public class Wait
    {
        private int count;
        private int target;
        private FinishWaiting finishWaiting;
        public GameStage game;

        public Wait(int target, FinishWaiting finishWaiting)
        {
            this.target = target;
            this.finishWaiting = finishWaiting;
        }

        public void UpDate()
        {
            count++;
            if (count > target)
            {
                finishWaiting();
                game.waitList.Remove(this);
            }
        }
    }
}
