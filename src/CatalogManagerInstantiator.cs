/*
 * Creates a catalog manager from the prefab only when no object named CatalogManager exists,
 * copies the prefab's name onto it to drop the "(Clone)" suffix, then destroys its own GameObject.
 */
using UnityEngine;

public class CatalogManagerInstantiator : MonoBehaviour
{
    public GameObject catalogManager;

    private void Start()
    {
        if (GameObject.Find("CatalogManager") == null)
        {
            GameObject catalog = Instantiate(catalogManager);
            catalog.name = catalogManager.name;
        }

        Destroy(this.gameObject);
    }
}
