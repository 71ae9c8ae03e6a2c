using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The product catalogue's scene parts: the home panel's solution list, the single-product panels' widgets and item
    /// prefabs in scene 0, and the design scene's left catalogue.
    /// </summary>
    public static partial class Scenes
    {
        // Scene 0's catalogue parts under Canvas.
        static void CatalogueParts(GameObject canvas)
        {
            Set(Panel(canvas, "PersonHomePanel"), "personSolutionGameObject", Parts(canvas, "PersonHomePanel", typeof(PersonSoluionPanel), "PersonSolution"));
            // The branding and price toggles each sit in a row of their own, which range types other than 0 hide.
            foreach (string toggle in new[] { "PhotoBrandTog", "DesignBrandTog", "ShopBrandTog", "NoPriceTog" })
            {
                Set(Panel(canvas, "PersonHomePanel"), toggle, Parts(canvas, "PersonHomePanel", typeof(Toggle), "Brands/" + toggle + "/Toggle").GetComponent<Toggle>());
            }
        }
    }
}
