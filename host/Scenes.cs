// The scenes' scripted objects that no code creates: Unity would load them from the scene files, which nobody wrote.
// They are placeholders (lenient); only the values the code needs to run are set on them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public static void Build(string scene)
    {
        Placeholder("InterfaceCanvas");
        Placeholder("PopupCanvas");
        switch (scene)
        {
            case "MainScene":
                GameObject manager = Placeholder("GameManager");
                AllSounds sounds = manager.AddComponent<AllSounds>();
                sounds.soundStructure = new List<SoundsStructure>();
                foreach (SoundNames name in Enum.GetValues(typeof(SoundNames)))
                {
                    sounds.soundStructure.Add(new SoundsStructure { soundName = name.ToString(), soundNameString = name.ToString(), soundNameAudioClip = new AudioClip { name = name.ToString() } });
                }
                GameManager game = manager.AddComponent<GameManager>();
                game.showTitleScreen = true;
                game.runGameFromStart = true;
                Placeholder("AudioListener").transform.SetParent(manager.transform, false);
                break;
            case "TitleScreen":
                Placeholder("FS_Airport_Garage_Ground").AddComponent<PIDI_PlanarReflection>();
                break;
            case "Game":
                Set(Placeholder("LevelManager").AddComponent<LevelManager>(), "buildingsMaterials", new[] { new Material((Material)null) });
                List<SoundsEffects.SoundEffectClips> effects = new List<SoundsEffects.SoundEffectClips>();
                foreach (SoundEffectType type in Enum.GetValues(typeof(SoundEffectType)))
                {
                    effects.Add(new SoundsEffects.SoundEffectClips { effectType = type, audioClip = new AudioClip { name = type.ToString() } });
                }
                Set(Placeholder("SoundsEffects").AddComponent<SoundsEffects>(), "soundsEffect", effects);
                // The HUD's canvas camera: orthographic over the canvas height where the throttle lever slides (AccelerationScript).
                Camera canvasCamera = Placeholder("CanvasCamera").AddComponent<Camera>();
                canvasCamera.orthographic = true;
                canvasCamera.transform.position = new Vector3(0f, 97.1f, 0f);
                // The terrain is art: one ground under the whole map at the airports' level (370 in every map tile), its top
                // just under the runways', carried by the tile holder that the level makes and moves.
                GameObject ground = Placeholder("Ground");
                ground.tag = "Ground";
                BoxCollider box = ground.AddComponent<BoxCollider>();
                box.center = new Vector3(0f, 369.49f, 0f);
                box.size = new Vector3(1e7f, 1f, 1e7f);
                AsyncLoadManager.onLoadComplete += () => { if (ground != null) ground.transform.SetParent(GameObject.Find("TileHolder").transform, false); };
                break;
            case "ARScene":
                GameObject target = Placeholder("ImageTarget");
                target.AddComponent<Vuforia.TrackableBehaviour>();
                target.AddComponent<DefaultTrackableEventHandler>();
                break;
        }
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    static void Set(object component, string field, object value)
    {
        component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
    }

    static GameObject Placeholder(string name)
    {
        GameObject go = new GameObject(name);
        Engine.MakePlaceholder(go);
        return go;
    }
}
