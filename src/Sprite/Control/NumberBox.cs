/*
 * Shows a half-transparent panel with four stacked NumberUnit dials and a back button; Check joins
 * the four dial values into one string and calls openFunction on a match, which SafeDoor.Init
 * points at SafeDoor.Open.
 */
using ClosedTunnel.Library;
using Microsoft.Xna.Framework.Input;
namespace ClosedTunnel.Sprite.Control
{
  public class NumberBox : BlackSprite
  {
    public SafeDoorOpen openFunction;
    private ButtonSprite back;
    private NumberUnit[] unit = new NumberUnit[4];
    public NumberBox()
      : base(0.5f, 650, 450)
    {
    }
    public override void Init()
    {
      back = new ButtonSprite(TextureLibrary.back);
      back.x = 282;
      back.y = 350;
      back.mouseDownFunction = Close;
      AddChild(back);
      for (int i = 0; i < 4; i++)
      {
        unit[i] = new NumberUnit();
        unit[i].x = 325;
        unit[i].y = i * 50 + 50;
        AddChild(unit[i]);
      }
      base.Init();
    }
    public void Check()
    {
      string number = unit[0].value.ToString() + unit[1].value.ToString() + unit[2].value.ToString() + unit[3].value.ToString();
      // openFunction is called with no null test, so it must be set before Check runs.
      if (number == "8527")
      {
        openFunction();
      }
    }
    public void SetZero()
    {
      foreach (NumberUnit number in unit)
      {
        number.SetZero();
      }
    }
    public override void Reset()
    {
      base.Reset();
      Hide();
      SetZero();
    }
    public void Close()
    {
      // Parks the cursor, unpauses the game and hides the cursor before fading the panel out.
      Mouse.SetPosition(325, 225);
      stage.game.pause = false;
      stage.main.IsMouseVisible = false;
      StartFadeOut();
    }
  }
}
