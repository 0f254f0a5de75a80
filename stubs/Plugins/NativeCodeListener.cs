// Stand-in for the native-code bridge plug-in (NativeCodeListener): Active stays null unless something creates one; calls are only logged.
using UnityEngine;

public class NativeCodeListener : MonoBehaviour
{
    public static NativeCodeListener Active = null;

    void Awake()
    {
        Active = this;
    }

    public void StartRojoServerPackage(string mac)
    {
        Debug.Log("NativeCodeListener: StartRojoServerPackage " + mac);
    }
}
