/*
 * Moves GreenLine under whichever toggle turns on. Toggle i targets x = (350 / count) * (i + 0.5)
 * - 175, with integer division, so 4 toggles give 87 and the targets -131.5, -44.5, 42.5 and
 * 129.5. A null entry stops the wiring for itself and all later toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class panelToggleSW : MonoBehaviour
{
    public List<Toggle> toggles;

    public Transform GreenLine;

    public void Start()
    {
        foreach (var toggle in toggles)
        {
            if (toggle == null)
                return;
            int index = toggles.IndexOf(toggle);

            toggle.onValueChanged.AddListener((a) =>
            {
                if (toggle.isOn)
                    GreenLine.DOLocalMoveX((350 / toggles.Count) * (index + 0.5f) - (175), 0.3f);
            });

        }

    }
}
