/*
 * Reads player input from an on-screen single joystick and touch buttons, or from keyboard axes
 * when isKeyboard is set, and exposes it through BaseInput's axis and button properties. Init must
 * run before use: it finds the joystick and buttons under FightSceneView by child path, builds the
 * indexed action list and enables the joystick touch controller. The most recently awakened
 * instance is published as Instance. Weapon buttons have their DOWN state cleared on read so that
 * each press is reported once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace ZendaRa.StrategyGameKit
{
    public class SingleJoyStickInput : BaseInput
    {

        /// <summary>
        /// Set in Awake, so a later instance replaces an earlier one.
        /// </summary>
        public static SingleJoyStickInput Instance;

        public bool isKeyboard;

        public SingleJoystick singleJoystick;
        /// <summary>
        /// Written only by the JoystickInputVector getter. In keyboard mode the axis properties
        /// read this cached value, so they lag until that getter runs.
        /// </summary>
        public Vector3 keyboardDir;

        public TouchButton rollingButton;
        public TouchButton shootButton;
        public TouchButton bulletTimeButton;
        public TouchButton assassinateButton;

        public List<TouchButton> weaponButtons;

        protected List<TouchButton> actionButtons;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            // Transform.Find returns null for a missing path, so a renamed child makes
            // GetComponent throw here.
            rollingButton = FightSceneView.Instance.transform.Find("Rolling Button").GetComponent<TouchButton>();
            shootButton = FightSceneView.Instance.transform.Find("Shoot Button").GetComponent<TouchButton>();
            bulletTimeButton = FightSceneView.Instance.transform.Find("Button Time Button").GetComponent<TouchButton>();
            assassinateButton = FightSceneView.Instance.transform.Find("Ass Button").GetComponent<TouchButton>();

            singleJoystick = FightSceneView.Instance.transform.Find("Single Joystick").GetComponent<SingleJoystick>();

            //weaponButtons weapon action
            weaponButtons = new List<TouchButton>
            {
                FightSceneView.Instance.transform.Find("weapon/Weapon Button").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button2").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button3").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button4").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button5").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button6").GetComponent<TouchButton>(),
                FightSceneView.Instance.transform.Find("weapon/Weapon Button7").GetComponent<TouchButton>(),
            };

            // This order sets the GetActionButtonState indices: 0 rolling, 1 shoot, 2 bullet time,
            // 3 assassinate, then 4 to 10 for the seven weapon buttons.
            actionButtons = new List<TouchButton> { rollingButton, 
                                shootButton, 
                                bulletTimeButton, 
                                assassinateButton
                                };
            
            actionButtons.AddRange(weaponButtons);

            // The touch controller is given the joystick's background image and then enabled.
            gameObject.GetComponent<SingleJoystickTouchController>().singleJoystickBackgroundImage = FightSceneView.Instance.transform.Find("Single Joystick").GetComponent<Image>();
            gameObject.GetComponent<SingleJoystickTouchController>().enabled = true;

        }

        void Start()
        {
        }

        public override float HorizontalAxis
        {
            get
            {
                if (!isKeyboard)
                {
                    return singleJoystick.InputVector.x;
                }
                return keyboardDir.x;
            }
        }

        public override float VerticalAxis
        {
            get
            {
                if (!isKeyboard)
                {
                    return singleJoystick.InputVector.y;
                }
                return keyboardDir.y;
            }
        }

        public override int HorizontalAxisDigital
        {
            get
            {
                if (!isKeyboard)
                {
                    // Any nonzero value counts, so 0.01 gives 1 and -0.01 gives -1; only exact
                    // zero gives 0.
                    if (singleJoystick.InputVector.x > 0)
                        return 1;
                    else if (singleJoystick.InputVector.x < 0)
                        return -1;
                }
                else
                {
                    if (keyboardDir.x > 0)
                        return 1;
                    else if (keyboardDir.x < 0)
                        return -1;
                }

                return 0;

            }
        }

        public override int VerticalAxisDigital
        {
            get
            {
                if (!isKeyboard)
                {
                    if (singleJoystick.InputVector.y > 0)
                        return 1;
                    else if (singleJoystick.InputVector.y < 0)
                        return -1;

                }
                else
                {
                    if (keyboardDir.y > 0)
                        return 1;
                    else if (keyboardDir.y < 0)
                        return -1;
                }

                return 0;
            }
        }

        public virtual Vector3 JoystickInputVector
        {
            get
            {

                Vector3 ret = Vector3.zero;
                if (isKeyboard == false)
                {
                    ret = singleJoystick.InputVector;
                }
                else
                {
                    // Unity's Horizontal and Vertical axes each give -1 to 1; storing them in
                    // keyboardDir is what refreshes the axis properties in keyboard mode.
                    float h = Input.GetAxis("Horizontal");
                    float v = Input.GetAxis("Vertical");

                    ret = new Vector3(h, v, 0);
                    keyboardDir = ret;
                }
                return ret;
            }

        }


        public virtual Vector3 UnNormalizedInputVector
        {
            get
            {
                // Always read from the joystick, even in keyboard mode.
                return singleJoystick.UnNormalizedInput;
            }
        }

        public override ButtonState RollingButton
        {
            get
            {
                return rollingButton.ButtonState;
            }
        }

        public override ButtonState ShootButton
        {
            get
            {

                return shootButton.ButtonState;
            }
        }

        public override ButtonState BulletTimeButton
        {
            get
            {
                return bulletTimeButton.ButtonState;
            }
            set
            {
                // The setter lets callers overwrite the button's state, for example to clear a
                // press.
                bulletTimeButton.ButtonState = value;
            }
        }




        public ButtonState AssassinateButton
        {
            get
            {
                return assassinateButton.ButtonState;
            }
            set
            {
                assassinateButton.ButtonState = value;
            }
        }

        public ButtonState GetWeaponAction(int index)
        {

            // -1 means no weapon and gives NONE; any other index must be 0 to 6, or the list
            // indexer throws.
            if (index != -1)
            {
                ButtonState state = weaponButtons[index].ButtonState;
                if (state == ButtonState.DOWN)
                {
                    // The stored state becomes NONE so the next call does not report the same
                    // press again, and ChangeGunMovement's IsDown flag is cleared with it.
                    weaponButtons[index].ButtonState = ButtonState.NONE;
                    ChangeGunMovement.Instance.IsDown = false;
                }


                // Returns the state read before the reset, so the caller still sees DOWN exactly
                // once.
                return state;
            }
            return ButtonState.NONE;
        }


        public override ButtonState GetActionButtonState(int index)
        {

            // The list is null before Init; in that case, and for out-of-range indices, the method
            // returns NONE instead of throwing.
            if (actionButtons == null || index < 0 || index >= actionButtons.Count)
            {
                return ButtonState.NONE;
            }

            return actionButtons[index].ButtonState;
        }




    }
}
