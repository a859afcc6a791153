/*
 * Shows an image with a background sprite as a MovingFadingNotification. Show runs the base
 * behaviour, then adds a colour tween to each sprite that keeps its RGB and goes from alpha 0 to
 * alpha 1 over fadeOutTime. When a tween finishes, its callback unsubscribes itself and destroys
 * that tween plus any TweenColor on the same object. Scale sizes both sprites from the screen
 * height, and at the end of the game both sprites are disabled.
 */
using UnityEngine;

public class ImageNotification : MovingFadingNotification
{
    public UISprite sprite;
    public UISprite spriteBackground;

    /// <summary>
    /// No offset is added to the base positioning.
    /// </summary>
    public override float Offset  { get { return 0f; } }

    public override void Show()
    {
        base.Show();
        FadeOutSprite();
        FadeOutBackgroundSprite();
    }

    private void FadeOutSprite()
    {
        BRASALIATweeningColor fade = sprite.gameObject.AddComponent<BRASALIATweeningColor>();
        fade.AddTweeningDoneDelegate(SpriteTweenDone);
        fade.duration = fadeOutTime;
        // Both colours copy the sprite's current colour and differ only in alpha.
        fade.endColor = sprite.color;
        fade.endColor.a = 1;
        fade.startColor = sprite.color;
        fade.startColor.a = 0;
        fade.SetStartColor();
    }

    public void SpriteTweenDone(BRASALIATweening tween)
    {
        // Unsubscribed before destroying so the callback isn't kept on the removed component.
        sprite.gameObject.GetComponent<BRASALIATweeningColor>().RemoveTweeningDoneDelegate(SpriteTweenDone);
        Destroy(sprite.gameObject.GetComponent<BRASALIATweeningColor>());
        Destroy(sprite.gameObject.GetComponent<TweenColor>());
    }


    private void FadeOutBackgroundSprite()
    {
        BRASALIATweeningColor fade = spriteBackground.gameObject.AddComponent<BRASALIATweeningColor>();
        fade.AddTweeningDoneDelegate(BackgroundSpriteTweenDone);
        fade.duration = fadeOutTime;
        fade.endColor = spriteBackground.color;
        fade.endColor.a = 1;
        fade.startColor = spriteBackground.color;
        fade.startColor.a = 0;
        fade.SetStartColor();
    }

    public void BackgroundSpriteTweenDone(BRASALIATweening tween)
    {
        spriteBackground.gameObject.GetComponent<BRASALIATweeningColor>().RemoveTweeningDoneDelegate(BackgroundSpriteTweenDone);
        Destroy(spriteBackground.gameObject.GetComponent<BRASALIATweeningColor>());
        Destroy(spriteBackground.gameObject.GetComponent<TweenColor>());
    }

    public override void Scale()
    {
        // Sizes follow screen height: at 720 pixels the image is 60 and the background 72 units.
        sprite.transform.localScale = new Vector3(Screen.height / 12f, Screen.height / 12f, 0);
		spriteBackground.transform.localScale = new Vector3(Screen.height / 10f, Screen.height / 10f, 0);
    }

    protected override void onEndGame()
    {
        base.onEndGame();

        // Checked for null because either sprite may already be destroyed at game end.
        if (sprite != null)
            sprite.enabled = false;
        if (spriteBackground != null)
            spriteBackground.enabled = false;
    }
}
