using System;

namespace ZendaRa.StrategyGameKit
{
	public enum CharacterState { Ground, Dead }

	/// <summary> A touch button's state: untouched, pressed, held while moving, released. </summary>
	public enum ButtonState { NONE, DOWN, HELD, UP }

	/// <summary> Values are the facing signs that movements compare with LastFacedDirection. </summary>
	public enum HorizontalDirection { Left = -1, Right = 1 }

	/// <summary> The sideways drift of a blast; None keeps it straight up. </summary>
	public enum Direction { None, Left, Right }

	/// <summary> The assassination zone that holds the target: its side and whether the hero is on the ground. </summary>
	public enum AssassinateDir { right_ground, left_ground, right_jump, left_jump }

	// No script or data file names a member of the next three; their fields keep the default 0.
	[Flags]
	public enum MyRaycastType { }

	public enum ProjectileType { }

	public enum ProjectileRotateType { }

	/// <summary> Who a projectile or damage box affects: the shooter's opponents or the shooter's own side. </summary>
	public enum ProjectileTargetType { Opponent, Self }

	public enum PassThroughType { NotPass, DamagePass }

	public enum BoxType { Square, Circle }

	public enum BuffType { Cure }
}
