/*
 * Base input contract made of virtual axis and button properties that concrete input sources
 * override. Getter-only properties that are not overridden return their type's default: zero, the
 * enum's default value, or null.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
	public class BaseInput : MonoBehaviour
	{
	public virtual float HorizontalAxis
	{
		get;
	}

	public virtual int HorizontalAxisDigital
	{
		get;
	}

	public virtual ButtonState HorizontalAxisState
	{
		get;
	}

	public virtual float VerticalAxis
	{
		get;
	}

	public virtual int VerticalAxisDigital
	{
		get;
	}

	public virtual ButtonState VerticalAxisState
	{
		get;
	}

	public virtual ButtonState JumpButton
	{
		get;
	}

	public virtual ButtonState RunButton
	{
		get;
	}

	public virtual ButtonState ActionButton
	{
		get;
	}

	public virtual ButtonState RollingButton
	{
		get;
	}

	public virtual ButtonState ShootButton
	{
		get;
	}

	public virtual ButtonState[] WeaponButton
	{
		get;
		set;
	}

	public virtual ButtonState BulletTimeButton
	{
		get;
		set;
	}

	/// <summary>
	/// The default reports NONE for any index.
	/// </summary>
	public virtual ButtonState GetActionButtonState(int index)
	{
		return ButtonState.NONE;
	}

	/// <summary>
	/// The default reports a press for every index, so a subclass that does not override this
	/// always reads as pressed.
	/// </summary>
	public virtual bool GetButtonDown(int index)
	{
		return true;
	}
	}
}
