// The space argument of GlobalParticleManager.Emit.
public static class ParticleSpace
{
	public const int NONE = -1;
}
