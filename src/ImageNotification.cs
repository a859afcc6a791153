using UnityEngine;

public class ImageNotification : MovingFadingNotification
{
    public UISprite sprite;
    public UISprite spriteBackground;

    public override float Offset  { get { return 0f; } }

    public override void Show()
    {
        base.Show();
        FadeOutSprite();
        FadeOutBackgroundSprite();
    }

    private void FadeOutSprite()
    {
        BRASALIATweeningColor sc = sprite.gameObject.AddComponent<BRASALIATweeningColor>();
        sc.AddTweeningDoneDelegate(SpriteTweenDone);
        sc.duration = fadeOutTime;
        sc.endColor = sprite.color;
        sc.endColor.a = 1;
        sc.startColor = sprite.color;
        sc.startColor.a = 0;
        sc.SetStartColor();
    }

    public void SpriteTweenDone(BRASALIATweening tween)
    {
        sprite.gameObject.GetComponent<BRASALIATweeningColor>().RemoveTweeningDoneDelegate(SpriteTweenDone);
        Destroy(sprite.gameObject.GetComponent<BRASALIATweeningColor>());
        Destroy(sprite.gameObject.GetComponent<TweenColor>());
    }


    private void FadeOutBackgroundSprite()
    {
        BRASALIATweeningColor sc = spriteBackground.gameObject.AddComponent<BRASALIATweeningColor>();
        sc.AddTweeningDoneDelegate(BackgroundSpriteTweenDone);
        sc.duration = fadeOutTime;
        sc.endColor = spriteBackground.color;
        sc.endColor.a = 1;
        sc.startColor = spriteBackground.color;
        sc.startColor.a = 0;
        sc.SetStartColor();
    }

    public void BackgroundSpriteTweenDone(BRASALIATweening tween)
    {
        spriteBackground.gameObject.GetComponent<BRASALIATweeningColor>().RemoveTweeningDoneDelegate(BackgroundSpriteTweenDone);
        Destroy(spriteBackground.gameObject.GetComponent<BRASALIATweeningColor>());
        Destroy(spriteBackground.gameObject.GetComponent<TweenColor>());
    }

    public override void Scale()
    {
        sprite.transform.localScale = new Vector3(Screen.height / 12f, Screen.height / 12f, 0);
		spriteBackground.transform.localScale = new Vector3(Screen.height / 10f, Screen.height / 10f, 0);
    }

    protected override void onEndGame()
    {
        base.onEndGame();

        if (sprite != null)
            sprite.enabled = false;
        if (spriteBackground != null)
            spriteBackground.enabled = false;
    }
}
