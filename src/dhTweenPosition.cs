/// <summary>The position tween that DamageUI plays on its number.</summary>
public class dhTweenPosition : TweenPosition
{
}
