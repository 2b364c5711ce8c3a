/// <summary>
/// Keeps all base behaviour: never usable, activation fails, still purchasable.
/// </summary>
public class Powerup_Material : Powerup
{
}
