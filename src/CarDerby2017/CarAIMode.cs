namespace CarDerby2017
{
	/// <summary>
	/// An AI car attacks its target, roams the arena, or drives back into it.
	/// </summary>
	public enum CarAIMode { AttackMode, FreePlayMode, ReturningToArena }
}
