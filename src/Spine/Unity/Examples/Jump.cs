namespace Spine.Unity.Examples
{
	/// <summary>
	/// A jump request from a UI control; movements add their handlers to FightSceneView.jump.
	/// </summary>
	public delegate void Jump();
}
