/*
 * Shows a dragged item on the scene's Canvas and records which objects tagged Collision it
 * overlaps. Awake moves it under the Canvas; Start sets its sprite and scales it to 217.6 units,
 * so itemVO must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class UIDragItem : MonoBehaviour
{
    public ItemVO itemVO;
    public GameObject originGameObject;
    public List<GameObject> colliderList = new List<GameObject>();
  
    private void Awake()
    {
        // Needs a GameObject named Canvas in the scene; otherwise Find returns null and this
        // throws.
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
        gameObject.transform.localScale = Vector3.one;
    }
    // Use this for initialization
    void Start()
    {
        var sprite = Resources.Load<Sprite>(itemVO.itemData.imagePath);
        gameObject.GetComponent<Image>().sprite = sprite;
        gameObject.GetComponent<Image>().SetNativeSize();
        var scale = Component.Util.AdapterSize(gameObject.transform as RectTransform, 217.6f);
        gameObject.transform.localScale = new Vector3(scale,scale,scale);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The Contains check keeps each object once even on repeated entry; untagged objects are
        // never added.
        if (collision.gameObject.tag == "Collision" && !colliderList.Contains(collision.gameObject))
        {
            colliderList.Add(collision.gameObject);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Objects not in the list, such as untagged ones, are ignored on exit.
        if (colliderList.Contains(collision.gameObject))
        {
            colliderList.Remove(collision.gameObject);
        }
    }
    
}
