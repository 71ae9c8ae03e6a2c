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
            GameObject list = Parts(canvas, "PersonHomePanel", typeof(PersonSoluionPanel), "personSolutionGameObject");
            Set(Panel(canvas, "PersonHomePanel"), "personSolutionGameObject", list);
            Set(list.GetComponent<PersonSoluionPanel>(), "solutionPrefab", Item(typeof(SolutionButtonNode), "RangeText"));
            // The details panel's favourite button shows its state in its icon.
            GameObject favourite = Parts(canvas, "ViewSolutionsDetailsPanel", typeof(Button), "favrioutnBtn");
            Part(favourite, "Image", typeof(Image));
            Set(Panel(canvas, "ViewSolutionsDetailsPanel"), "favrioutnBtn", favourite.GetComponent<Button>());
            // The client picker is the panel that creating a client looks up by its scene name.
            canvas.transform.Find("SingleSelectCustomerPanel").name = "MyCustomPanel";
        }

        // Scene 1: the parts that starting, saving and leaving a design reach.
        static void DesignParts(GameObject manager)
        {
            // The roaming camera, turned off while the plan's pictures are taken.
            Set(GameObject.Find("GlobalObject").GetComponent<GlobalObject>(), "_cameraRoam", Root("CameraRoam", typeof(Camera)));
        }
    }
}
