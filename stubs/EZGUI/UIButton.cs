// Stand-in for EZ GUI (AnBSoft): UIButton; Press() stands in for a tap.
using System.Reflection;
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    // Game's additions: arguments passed to methodToInvoke.
    public int ButtonParam;
    public string ButtonStrParam = "";

    // Stand-in: a tap. Invokes methodToInvoke on scriptWithMethodToInvoke with (), (ButtonParam),
    // (ButtonStrParam) or (ButtonStrParam, ButtonParam) after the target's signature.
    public void Press()
    {
        if (!controlIsEnabled || IsHidden() || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
            return;
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (System.Type type = scriptWithMethodToInvoke.GetType(); type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (method.Name != methodToInvoke)
                    continue;
                object[] args = ArgumentsFor(method.GetParameters());
                if (args == null)
                    continue;
                method.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
        Debug.LogWarning("UIButton " + SpriteText.PathOf(transform) + ": no method " + methodToInvoke);
    }

    private object[] ArgumentsFor(ParameterInfo[] ps)
    {
        if (ps.Length == 0)
            return new object[0];
        if (ps.Length == 1 && ps[0].ParameterType == typeof(int))
            return new object[] { ButtonParam };
        if (ps.Length == 1 && ps[0].ParameterType == typeof(string))
            return new object[] { ButtonStrParam };
        if (ps.Length == 2 && ps[0].ParameterType == typeof(string) && ps[1].ParameterType == typeof(int))
            return new object[] { ButtonStrParam, ButtonParam };
        return null;
    }
}
