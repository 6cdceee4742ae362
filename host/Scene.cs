// Builds the scene that Unity would load: a camera, the Canvas and the object carrying the scene
// script.
using System;
using UnityEngine;

public static class Scene
{
    public static void Build(string script = "Main")
    {
        PlayerLoop.Reset();
        PureMVC.Patterns.Facade.Reset();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // A camera-space canvas: 100 canvas pixels are one world unit, as the camera shows them.
        new GameObject("Canvas").transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // The scene's own content is not in this repository: its object is a blank placeholder that
        // holds the script.
        var scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(script));
        scene.name = script;
        scene.GetComponent(Type.GetType(script + ", Game", true));
    }
}
