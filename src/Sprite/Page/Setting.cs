/*
 * Builds the settings page: labels, three track bars for volume, game speed and ambient
 * brightness, an on/off switch for stage.game.point, an undo button and a back button. The page
 * starts hidden with alpha 0. After base.Init has run every child's Init, each bar is set from the
 * current value and given a handler in bar.releasedFunction that writes its value back to the
 * sound library or the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Object;
using ClosedTunnel.Sprite.Control;
namespace ClosedTunnel.Sprite.Page
{
  public class Setting : Sprite
  {
    private TextureSprite volume;
    private TextureSprite speed;
    private TextureSprite center;
    private TextureSprite brightness;
    private TrackBar volumeTrackBar;
    private TrackBar speedTrackBar;
    private TrackBar brightnessTrackBar;
    private ButtonSprite undo;
    private OnOffButton onOffButton;
    private ButtonSprite back;
    public override void Init()
    {
      volume = new TextureSprite(TextureLibrary.volume);
      volume.x = 270;
      volume.y = 50;
      speed = new TextureSprite(TextureLibrary.speed);
      speed.x = 50;
      speed.y = 110;
      brightness = new TextureSprite(TextureLibrary.brightness);
      brightness.x = 230;
      brightness.y = 200;
      center = new TextureSprite(TextureLibrary.center);
      center.x = 97;
      center.y = 260;
      volumeTrackBar = new TrackBar(0, 1);
      volumeTrackBar.x = 360;
      volumeTrackBar.y = 70;
      speedTrackBar = new TrackBar(4, 12);
      speedTrackBar.x = 360;
      speedTrackBar.y = 130;
      undo = new ButtonSprite(TextureLibrary.undo);
      undo.x = 480;
      undo.y = 160;
      undo.mouseDownFunction = delegate () 
{
        // Restores the middle speed: bar value 8 gives game speed 16 - 8 = 8, and invoking
        // releasedFunction applies it just as the bar's own handler would.
        speedTrackBar.SetValue(8);
        speedTrackBar.bar.releasedFunction();
      }
;
      brightnessTrackBar = new TrackBar(0.05f, 0.5f);
      brightnessTrackBar.x = 360;
      brightnessTrackBar.y = 220;
      onOffButton = new OnOffButton();
      onOffButton.x = 400;
      onOffButton.y = 265;
      onOffButton.changeOnOff = delegate () 
{
        // The switch's value is copied straight to the visibility of stage.game.point.
        stage.game.point.visible = onOffButton.value;
      }
;
      back = new ButtonSprite(TextureLibrary.back);
      back.x = 282;
      back.y = 390;
      back.mouseDownFunction = StartFadeOut;
      AddChild(volume);
      AddChild(speed);
      AddChild(center);
      AddChild(brightness);
      AddChild(volumeTrackBar);
      AddChild(speedTrackBar);
      AddChild(undo);
      AddChild(brightnessTrackBar);
      AddChild(onOffButton);
      AddChild(back);
      Hide();
      base.Init();
      volumeTrackBar.SetValue(SoundLibrary.volume);
      volumeTrackBar.bar.releasedFunction = delegate () 
{
        SoundLibrary.SetVolume(volumeTrackBar.GetValue());
      }
;
      // The speed bar is inverted: bar value 4 gives game speed 12 and 12 gives 4, so a higher bar
      // value means a lower game.speed.
      speedTrackBar.SetValue(16 - stage.game.speed);
      speedTrackBar.bar.releasedFunction = delegate () 
{
        stage.game.speed = 16 - speedTrackBar.GetValue();
      }
;
      brightnessTrackBar.SetValue(stage.game.brightness);
      brightnessTrackBar.bar.releasedFunction = delegate () 
{
        stage.game.brightness = brightnessTrackBar.GetValue();
      }
;
    }
  }
}
