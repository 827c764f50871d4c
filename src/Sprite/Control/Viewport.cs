/*
 * Hosts the 3D World inside the 2D sprite tree, forwarding Init, Update, Reset and Draw to it;
 * Init hands over game before world.Init runs.
 */
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.System3D.Object;
using ClosedTunnel.Sprite.Page;

namespace ClosedTunnel.Sprite.Control
{
  public class Viewport : Sprite
  {
    public World world = new World();
    public GameStage game;

    public override void Init()
    {
      world.game = game;
      world.Init();
      base.Init();
    }

    public override void Update()
    {
      world.UpDate();
      base.Update();
    }

    public override void Reset()
    {
      world.Reset();
      base.Reset();
    }

    public override void Draw()
    {
      // Passing the sprite's inherited alpha lets page fades dim the 3D scene too.
      world.alpha = base.WorldAlpha();
      // Depth testing and a wrapping, linearly filtered sampler are set before each 3D draw.
      stage.main.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
      var sampler = new SamplerState();
      sampler.AddressU = TextureAddressMode.Wrap;
      sampler.AddressV = TextureAddressMode.Wrap;
      sampler.Filter = TextureFilter.Linear;
      stage.main.GraphicsDevice.SamplerStates[0] = sampler;
      world.Draw();
      base.Draw();
    }
  }
}
