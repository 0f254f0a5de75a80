// Stand-in for the Unity player: the scene table. For each scene, only which of the game's scripts its objects carry.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    // scene name -> objects, each "object name: script, script" (the first script names the object's role)
    static readonly Dictionary<string, string[]> s_table = new Dictionary<string, string[]>
    {
        { "Shop", new[] { "FacilitiesManager: FacilitiesManager", "UIShop: UIShop, NetworkView", "NetworkLevelLoad: NetworkLevelLoad, NetworkView", "UIManager: UIManager", "Main Camera: Camera", "ShopGuideManager: ShopGuideManager" } },
        { "Scene2", new[] { "LevelInfo: LevelInfo", "EndlessLevel: EndlessLevel", "UserControlPlay: UserControlPlay", "UIGameManager: UIGameManager", "TutorialManager: TutorialManager", "NetworkLevelLoad: NetworkLevelLoad, NetworkView", "UIManager: UIManager", "Main Camera: Camera", "Ground: BoxCollider" } },
    };

    // the scene's buttons whose target a scene script's own field names: "script.field: method [hidden]"
    // (hidden: not shown when the scene opens; the shop brings its start button in on the map and difficulty screens)
    static readonly Dictionary<string, string[]> s_buttons = new Dictionary<string, string[]>
    {
        { "Shop", new[] { "UIShop.startGroupButton: PressStartButton hidden", "UIShop.nextGroupButton: NextGroup", "UIShop.returnGroupButton: ReturnGroup", "UIShop.moreGamesButton: MoreGames" } },
    };

    public static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
    public static readonly List<UIButton> Buttons = new List<UIButton>();

    public static void Load(string name)
    {
        Scripts.Clear();
        Buttons.Clear();
        string[] objects;
        if (!s_table.TryGetValue(name, out objects))
        {
            Console.WriteLine("scene " + name + " loaded: empty (its scripts are not in the code)");
            return;
        }
        List<GameObject> created = new List<GameObject>();
        foreach (string line in objects)
        {
            string[] parts = line.Split(':');
            GameObject go = new GameObject(parts[0]);
            go.active = false;
            foreach (string typeName in parts[1].Split(','))
            {
                Component c = go.AddComponent(typeName.Trim());
                if (c is MonoBehaviour)
                {
                    Placeholder.FillNullFields(c);
                    Scripts.Add((MonoBehaviour)c);
                }
            }
            if (parts[0] == "Main Camera")
            {
                go.tag = "MainCamera";
            }
            else if (parts[0] == "Ground")
            {
                go.layer = LayerMask.NameToLayer(Global.Bg_Layer);
                go.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
                go.transform.position = new Vector3(0, -0.5f, 0);
            }
            created.Add(go);
        }
        string[] buttons;
        foreach (string line in s_buttons.TryGetValue(name, out buttons) ? buttons : new string[0])
        {
            string[] parts = line.Split(':', '.', ' ');
            MonoBehaviour script = Scripts.Find(c => c.GetType().Name == parts[0]);
            UIButton button = ((GameObject)script.GetType().GetField(parts[1]).GetValue(script)).GetComponent<UIButton>();
            button.scriptWithMethodToInvoke = script;
            button.methodToInvoke = parts[3];
            button.gameObject.SetActiveRecursively(parts.Length < 5);
            Buttons.Add(button);
        }
        foreach (GameObject go in created)
        {
            go.active = true;
        }
        Console.WriteLine("scene " + name + " loaded");
    }
}
