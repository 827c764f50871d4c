/*
 * Base node of the 2D interface tree: Init and Reset walk all children, while Update and Draw skip
 * hidden ones. Position and alpha are relative to the parent and combine up the chain. Fades run
 * inside Draw, stepping alpha by 0.05 per draw and keeping the stage unclickable until they
 * finish, then calling the optional finish callback.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ClosedTunnel.Sprite.Page;
namespace ClosedTunnel.Sprite
{
  public class Sprite
  {
    public int x;
    public int y;
    public Color color = Color.White;
    public float alpha = 1;
    public bool visible = true;
    public SpriteBatch spriteBatch;
    public FinishFadeIn finishFadeIn = null;
    public FinishFadeOut finishFadeOut = null;
    public bool fadeInFlag;
    public bool fadeOutFlag;
    public Stage stage;
    public bool setClickable = false;
    private System.Collections.ArrayList children = new System.Collections.ArrayList();
    protected Sprite parent;
    public void AddChild(Sprite child)
    {
      // The child takes the parent's spriteBatch and stage as they are now, so those must be set
      // before children are added.
      child.spriteBatch = spriteBatch;
      child.parent = this;
      child.stage = stage;
      children.Add(child);
    }
    public virtual void Update()
    {
      foreach (Sprite child in children)
      {
        if (child.visible)
        {
          child.Update();
        }
      }
    }
    public virtual void Init()
    {
      foreach (Sprite child in children)
      {
        child.Init();
      }
    }
    public virtual void Reset()
    {
      foreach (Sprite child in children)
      {
        child.Reset();
      }
    }
    public virtual void Draw()
    {
      Fading();
      foreach (Sprite child in children)
      {
        if (child.visible)
        {
          child.Draw();
        }
      }
    }
    // ワールド座標を返す
    public Vector2 WorldPoint()
    {
      if (parent == null)
      {
        return new Vector2(x, y);
      }
      else
      {
        // E.g. parent at (10, 20) and child at (282, 350): the child draws at (292, 370).
        Vector2 parentPoint = parent.WorldPoint();
        return new Vector2(parentPoint.X + x, parentPoint.Y + y);
      }
    }
    public virtual void Hide()
    {
      alpha = 0;
      visible = false;
    }
    public float WorldAlpha()
    {
      if (parent == null)
      {
        return alpha;
      }
      else
      {
        // Alphas multiply: a 0.5 parent with a 1.0 child yields 0.5, so fading a page fades
        // everything under it.
        return parent.WorldAlpha() * alpha;
      }
    }
    public void StartFadeIn()
    {
      visible = true;
      fadeInFlag = true;
      // Clicks stay blocked, unless setClickable is true, until Fading completes and sets
      // clickable back to true.
      stage.clickable = setClickable;
    }
    public void StartFadeOut()
    {
      // visible is left as it is, so Draw keeps calling Fading until alpha drops below zero and
      // Hide runs.
      fadeOutFlag = true;
      stage.clickable = setClickable;
      // テクスチャを白に戻す
      for (int c = 0; c < children.Count; c++)
      {
        if (children[c] is ButtonSprite)
        {
          ButtonSprite b = children[c] as ButtonSprite;
          b.TurnWhite();
        }
      }
    }
    private void Fading()
    {
      if (fadeInFlag)
      {
        // From alpha 0 this takes about 20 draws to pass 1, where it is clamped.
        alpha = alpha + 0.05f;
        if (alpha > 1)
        {
          alpha = 1;
          fadeInFlag = false;
          stage.clickable = true;
          if (finishFadeIn != null)
          {
            finishFadeIn();
          }
        }
      }
      else if (fadeOutFlag)
      {
        alpha = alpha - 0.05f;
        if (alpha < 0)
        {
          fadeOutFlag = false;
          Hide();
          stage.clickable = true;
          if (finishFadeOut != null)
          {
            finishFadeOut();
          }
        }
      }
    }
  }
}
