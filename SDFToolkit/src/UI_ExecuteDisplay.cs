/*
 * Button panel for the execute room. Awake hides the disable mask and wires each button to show
 * the execute room for its CollectionType, with quitBtn closing the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ExecuteDisplay : MonoBehaviour
{
    [SerializeField]
    private Button m1Btn;
    [SerializeField]
    private Button m2Btn;
    [SerializeField]
    private Button m3Btn;
    [SerializeField]
    private Button m4Btn;
    [SerializeField]
    private Button m5Btn;
    [SerializeField]
    private Button m6Btn;

    [SerializeField]
    private Button t1Btn;
    [SerializeField]
    private Button t2Btn;

    [SerializeField]
    private Button quitBtn;

    [SerializeField]
    private GameObject disableMaskObj;

    private void Awake()
    {
        disableMaskObj.SetActive(false);

        // Listeners are added once in Awake. Each lambda passes a fixed CollectionType, so m1Btn
        // through m6Btn map to M1 through M6.
        m1Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M1);
        });
        m2Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M2);
        });
        m3Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M3);
        });
        m4Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M4);
        });
        m5Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M5);
        });
        m6Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.M6);
        });

        // t1Btn and t2Btn map to the T1 and T2 collection types in the same way.
        t1Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.T1);
        });
        t2Btn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Show(CollectionType.T2);
        });

        // Closes the execute room rather than showing one.
        quitBtn.onClick.AddListener(() =>
        {
            Engine.executeRoom.Close();
        });
    }

}
