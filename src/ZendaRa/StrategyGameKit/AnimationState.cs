namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The animations a movement can ask for; each member's name is the skeleton's animation name.
	/// Per-weapon sets are consecutive so code can add a weapon or gun index: attackgun (holding weapon
	/// i) at 2007 + i, replace_attackgun (switching to it) at 2027 + i, change_bullet (reloading it) at
	/// 2034 + i.
	/// </summary>
	public enum AnimationState
	{
		IDLE,
		NONE,
		idle0,
		walk,
		walk0,
		walk_empty,
		attackgun_empty,
		jump0,
		rolling0,
		rolling1,
		stand_up,
		die0,
		die1,
		BLASTUP,
		attack0,
		attack1,
		ass_ground_right_1,
		ass_ground_left_1,
		ass_jump_right_1,
		ass_jump_left_1,

		attackgun0 = 2007,
		attackgun1,
		attackgun2,
		attackgun3,
		attackgun4,
		attackgun5,
		attackgun6,

		take_out_gun0,
		take_out_gun1,
		take_out_gun2,
		take_out_gun3,
		take_out_gun4,
		take_out_gun5,
		take_out_gun6,

		replace_attackgun0 = 2027,
		replace_attackgun1,
		replace_attackgun2,
		replace_attackgun3,
		replace_attackgun4,
		replace_attackgun5,
		replace_attackgun6,

		change_bullet0,
		change_bullet1,
		change_bullet2,
		change_bullet3,
		change_bullet4,
		change_bullet5,
		change_bullet6
	}
}
