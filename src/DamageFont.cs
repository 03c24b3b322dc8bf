/// <summary>Font of a damage number: the normal damage font, or blue for skills and guards.</summary>
public enum DamageFont
{
	Damage = 0,
	Normal = Damage,
	Blue = 1,
}
