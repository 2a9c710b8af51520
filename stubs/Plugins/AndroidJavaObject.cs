// Stand-in for UnityEngine.AndroidJavaObject: the Java side. Only the Google billing plugin class is here: its Init keeps the
// object and callback names from its JSON; Pay answers as the plugin does, by SendMessage to that object with {"CODE":n}.
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The plugin's answer to Pay: 1 = failed (not paid). Only a test's own call may set another code.
        public static int PayAnswerCode = 1;
        static string objectName, callbackName;
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            if (className != "com.HAWK.libs.GoogleInAppBilling") throw new System.NotSupportedException(className + "." + methodName);
            if (methodName == "Unity_Call_Java_Init")
            {
                var root = JsonDocument.Parse((string)args[0]).RootElement;
                objectName = root.GetProperty("UNITY_OBJECT_NAME").GetString();
                callbackName = root.GetProperty("UNITY_CALL_BACK_NAME").GetString();
            }
            else if (methodName == "Unity_Call_Java_Pay" && objectName != null)
                GameObject.Find(objectName)?.SendMessage(callbackName, "{\"CODE\":" + PayAnswerCode + "}");
        }
    }
}
