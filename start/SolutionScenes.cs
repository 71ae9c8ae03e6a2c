using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The scene parts of the solution lists, the start-a-design panels and the save dialogs.
    /// </summary>
    public static partial class Scenes
    {
        // Scene 0: the home panel's solution list with its cards.
        static void SolutionParts(GameObject canvas)
        {
            // The display preference toggles sit each in its own row, which the range type shows or hides.
            foreach (string toggle in new[] { "PhotoBrandTog", "DesignBrandTog", "ShopBrandTog", "NoPriceTog" })
            {
                Set(Panel(canvas, "PersonHomePanel"), toggle, Parts(canvas, "PersonHomePanel", typeof(Toggle), toggle + "Row/" + toggle).GetComponent<Toggle>());
            }
            GameObject list = Parts(canvas, "PersonHomePanel", typeof(PersonSoluionPanel), "personSolutionGameObject");
            Set(Panel(canvas, "PersonHomePanel"), "personSolutionGameObject", list);
            Set(list.GetComponent<PersonSoluionPanel>(), "solutionPrefab", Item(typeof(SolutionButtonNode), "RangeText"));
        }
    }
}
