/*
 * Hosts the game: it opens a 650×450 multisampled window and, once LoadContent has given the
 * shared SpriteBatch to the stage and the loading screen, starts a background thread that loads
 * textures, sounds and models and then initialises the stage. Until that thread clears
 * loadingFlag, Draw shows only the NowLoading screen and Update leaves the stage alone. After
 * that, the stage is updated only while the window is active and is drawn inside one SpriteBatch
 * Begin/End pair per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ClosedTunnel.Sprite.Page;
using ClosedTunnel.Sprite.Control;
using System.Threading;
using ClosedTunnel.Library;

namespace ClosedTunnel
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Main : Microsoft.Xna.Framework.Game
    {
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;

        public Stage stage = new Stage();
        Thread loadThread;
        /// <summary>
        /// The load thread sets this to false as its last step. Update and Draw read it on the game
        /// thread to switch from the loading screen to the stage.
        /// </summary>
        bool loadingFlag = true;
        NowLoading nowLoading = new NowLoading();

        public Main()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Window.Title = "塞がれた廃トンネル";
            graphics.PreferredBackBufferHeight = 450;
            graphics.PreferredBackBufferWidth = 650;
            graphics.PreferMultiSampling = true;
            // MonoGame asks for 32 samples before the device exists; Mesa under Xvfb offers 4.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            IsMouseVisible = true;

            // The thread is only created here. LoadContent starts it after stage.main and both
            // spriteBatch references are assigned.
            loadThread = new Thread(Loading);
        }

        /// <summary>
        /// The libraries load before stage.Init because the sprites built during Init take their
        /// textures from TextureLibrary, as ItemUnit does in its constructor. The flag is cleared
        /// last, so the stage is never updated or drawn before Init returns.
        /// </summary>
        void Loading()
        {
            TextureLibrary.Load(Content);
            SoundLibrary.Load(Content);
            ModelLibrary.Load(Content);
            stage.Init();
            loadingFlag = false;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            stage.main = this;
            stage.spriteBatch = this.spriteBatch;
            nowLoading.spriteBatch = this.spriteBatch;
            nowLoading.Load(Content);
            loadThread.Start();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // The stage stays frozen while loading and whenever the window loses focus. The
            // Back-button exit check above still runs in both cases.
            if (!loadingFlag && IsActive)
            {
                stage.Update();
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // One Begin/End pair wraps whichever screen is drawn, so the loading screen and the
            // stage share the same batch.
            spriteBatch.Begin();

            if (loadingFlag)
            {
                nowLoading.Draw();
            }
            else
            {
                stage.Draw();
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
