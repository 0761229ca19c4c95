/*
 * Shows the sprite saved as selected in the shop, because StorageItems with the default key reads
 * the same PlayerPrefs entries that ItemShop writes. Collisions are passed to one registered
 * callback, and a later registration replaces it.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public delegate void VehicleCallback(Collision2D collision);
    protected VehicleCallback collisionCallback;

    public Sprite[] sprites;
    public GameObject vehicle;
    SpriteRenderer spriteRenderer;
    private Helpers.StorageItems storageItems;

    void Start()
    {

        if(sprites.Length > 0)
        {
            spriteRenderer = vehicle.GetComponent<SpriteRenderer>();
            // Building the storage object also seeds any missing saved entries for sprites.Length
            // items.
            storageItems = new Helpers.StorageItems(sprites.Length);

            spriteRenderer.sprite = sprites[storageItems.getIndexSelected()];
        }
    }

    public void addActionOnCollisionEnter2D(VehicleCallback collisionCallback)
    {
        this.collisionCallback = collisionCallback;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(collisionCallback != null)
        {
            collisionCallback(coll);
        }
    }
}
