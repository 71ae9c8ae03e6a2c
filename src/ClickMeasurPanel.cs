/*
 * Shows a popup for editing a measured distance, whose data is a DistanceLineData stored as JSON
 * in its own JsonValue. Open fills the input and, for measurements that are not against a wall,
 * shows one toggle per measured line with its thumbnail and the selected line checked. The sure
 * button sends either the bare distance for a wall measurement or the full data with the new
 * distance and the chosen line's GUID. The delete button sends the data unchanged. Update closes
 * the panel on any left click that is not over UI.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickMeasurPanel : MonoBehaviour
{
    public Button closeBtn;
    public Button sureBtn;
    public Button DeleteBtn;//删除
    public InputField disInput;
    public Toggle[] toggles;
    private string JsonValue=string.Empty;
    /// <summary>
    /// Index of the chosen entry in LineData. It matches the toggle index, so toggles[i] stands for
    /// LineData[i].
    /// </summary>
    private int NowIndex = 0;
    public void Init() {
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        sureBtn.onClick.AddListener(() => {
            double dis;
            // Text that is not a number does nothing and leaves the panel open.
            if (double.TryParse(disInput.text, out dis)) {
                if (!string.IsNullOrEmpty(DisD.wallGUID)) {
                    CUserInterface.userInterface.fnGetFromIOSMeasureMentToWall(dis.ToString());
                }
                else {
                    // DisD returns a fresh object, so setting Distance and SelectGUID here changes
                    // only this copy before serialization.
                    DistanceLineData ct = DisD;
                    ct.Distance = dis;
                    ct.SelectGUID = DisD.LineData[NowIndex].GUID;
                    string json = JsonConvert.SerializeObject(ct);
                    CUserInterface.userInterface.fnGetFromIOSMeasureMent(json);
                }
                Close();
            }
        });
        DeleteBtn.onClick.AddListener(() => {
            string json = JsonConvert.SerializeObject(DisD);
            CUserInterface.userInterface.fnDeleteMeasureDistance(json);
            Close();
        });
        // Only the toggle being switched on records its index, so switching the other one off has
        // no effect.
        toggles[0].onValueChanged.AddListener((bool n) => {
            if (n) {
                Set(0, n);
            }
        });
        toggles[1].onValueChanged.AddListener((bool n) => {
            if (n) {
                Set(1, n);
            }
        });
    }
    void Set(int index, bool state) {
        toggles[index].isOn = state;
        NowIndex = index;
    }
    public void Open(string str) {
        // An open InputNumberPanel is closed first, with false passed to its Close.
        if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf) {
            InputNumberPanel.Instance.Close(false);
        }
        gameObject.SetActive(true);
        JsonValue = str;
		disInput.text = DisD.Distance.ToString("F0");
        if (!string.IsNullOrEmpty(DisD.wallGUID)) {
            toggles[0].gameObject.SetActive(false);
            toggles[1].gameObject.SetActive(false);
        }
        else {
            toggles[0].gameObject.SetActive(true);
            toggles[1].gameObject.SetActive(true);
            // Toggles are indexed by LineData position, so this loop assumes LineData has no more
            // entries than the toggles array.
            for (int i = 0; i < DisD.LineData.Count; i++) {
                // A thumbnail URL loads through a coroutine into the toggle's Background image. A
                // missing URL clears that sprite.
                if (DisD.LineData[i].SamllImageUrl != null) {
                    StartCoroutine(RoomStyleAndType.Instance.LoasSprite(DisD.LineData[i].SamllImageUrl, toggles[i].transform.Find("Background").GetComponent<Image>()));
                }
                else {
                    toggles[i].transform.Find("Background").GetComponent<Image>().sprite = null;
                }
                if (DisD.SelectGUID.Equals(DisD.LineData[i].GUID)) {
                    toggles[i].isOn = true;
                    NowIndex = i;
                }
                else {
                    toggles[i].isOn = false;
                }
            }
        }
    }

    public DistanceLineData DisD { get { return JsonConvert.DeserializeObject<DistanceLineData>(JsonValue);  } }
    public void Close() {
        gameObject.SetActive(false);
    }
    private void Update() {
        // Any left click not over UGUI closes the panel, which acts as tap-outside dismissal.
        if (gameObject.activeSelf&&Input.GetMouseButtonDown(0) && !PanelManger.IsClickOnUGUI) {
            Close();
        }
    }
}
