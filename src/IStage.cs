/*
 * Stage contract: handle a click on an object, and a drag ending over colliders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public interface IStage
{
    void OnPointerClick(GameObject target);

    bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget);
}
