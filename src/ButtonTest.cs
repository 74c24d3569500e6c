/*
 * Turns clicks on this object's Button into calls of the jump delegate, which is read at click
 * time, so it can be assigned later.
 */
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.UI;
public class ButtonTest : MonoBehaviour
{
    public Button button;


    public Jump jump;

    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(()=>
        {
            if (jump!=null)
            {
                jump();
            }

        });
        
    }

    // Update is called once per frame
    void Update()
    {

    }



}
