/*
 * Shows an unlock banner that slides in from above the screen, holds, and slides back out. Trigger
 * marks the achievement unlocked and queues its banner. Update, called each frame with the full
 * achievement list, moves it through Pending, Descending, Waiting and Ascending. Draw renders the
 * shared image and the name in gold while the state is not None. A pending banner starts only when
 * no other achievement is animating, so banners play one after another.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    public class Achievement
    {
        #region Static
        /// <summary>
        /// Shared by every achievement; Image and Font must be assigned before the first Draw.
        /// </summary>
        public static SpriteDrawer Drawer = new SpriteDrawer(Camera.Identity);

        public static Image Image { get; set; }
        public static SpriteFont Font { get; set; }
        #endregion

        #region Instance
        public string Name;
        public string Description;
        public bool IsUnlocked;

        /// <summary>
        /// At 0.05 per Update each slide takes 20 updates; the hold, stepping 0.02, takes 50.
        /// </summary>
        private const float animationStep = 0.05f;
        private AchievementState state = AchievementState.None;
        private float step = 0;
        private Vector2 position = new Vector2();

        public Achievement() { }
        public Achievement(string name, string description, bool isUnlocked = false) { this.Name = name; this.Description = description; this.IsUnlocked = isUnlocked; }

        /// <summary>
        /// If trigger with showAnnouncement = true, can't be triggered again by a call with showAnnouncement = false, it'll just be set to unlocked.
        /// </summary>
        public void Trigger(bool showAnnouncement = true)
        {
            // An achievement that is already unlocked is left alone, so a second trigger never
            // replays the banner.
            if(!IsUnlocked)
            {
                IsUnlocked = true;
                if(showAnnouncement)
                {
                    state = AchievementState.Pending;
                    // Starts centred horizontally, 150 pixels above the top edge and out of view.
                    this.position = new Vector2(LibraryMain.ScreenSize.X / 2, -150);
                    this.step = 0;
                }
            }
        }

        public void Update(IEnumerable<Achievement> achievementList)
        {
            if(this.state == AchievementState.Pending)
            {
                // Any other achievement in Descending, Waiting or Ascending keeps this one pending
                // until that banner has gone.
                if(achievementList.All(x => x == this || x.state == AchievementState.None || x.state == AchievementState.Pending))
                    this.state = AchievementState.Descending;
            }
            if(this.state == AchievementState.Descending)
            {
                this.position = Vector2.SmoothStep(new Vector2(LibraryMain.ScreenSize.X / 2, -150), new Vector2(LibraryMain.ScreenSize.X / 2, 60), this.step);
                this.step += animationStep;
                if(this.step >= 1)
                {
                    this.step = 0;
                    this.state = AchievementState.Waiting;
                }
            }
            else if(this.state == AchievementState.Waiting)
            {
                this.step += 0.02f;
                if(this.step >= 1)
                {
                    this.step = 0;
                    this.state = AchievementState.Ascending;
                }
            }
            else if(this.state == AchievementState.Ascending)
            {
                this.position = Vector2.SmoothStep(new Vector2(LibraryMain.ScreenSize.X / 2, 60), new Vector2(LibraryMain.ScreenSize.X / 2, -150), this.step);
                this.step += animationStep;
                if(this.step >= 1)
                {
                    this.step = 0;
                    this.state = AchievementState.None;
                }
            }
        }
        public void Draw()
        {
            if(this.state != AchievementState.None)
            {
                // The image is centred on position, and the name is centred 44 pixels to its
                // right.
                Image.Draw(Drawer, position, 0, 1, Color.White, Image.Size / 2);
                Drawer.SpriteBatch.DrawString(Font, this.Name, position + Vector2.UnitX * 44, Color.Gold, 0,
                                              Font.MeasureString(this.Name) / 2, 1, SpriteEffects.None, 0);
            }
        }
        #endregion
    }
}
