// The space argument of GlobalParticleManager.Emit, rebuilt from its callers.
public static class ParticleSpace
{
	public const int NONE = -1;
}
