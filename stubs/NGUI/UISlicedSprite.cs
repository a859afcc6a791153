// Stands in for NGUI's UISlicedSprite: a sprite stretched by its scale.
public class UISlicedSprite : UISprite
{
}
