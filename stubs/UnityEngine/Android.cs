// Stand-in for the Unity engine's Android bridge and, behind it, the carrier billing service that the
// game's Java side calls as "Pay". No billing service is rebuilt: every payment answers unpaid ("0")
// to the callback the game names, unless a test itself sets Billing.answer.
namespace UnityEngine
{
	public static class Billing
	{
		public static string answer = "0";
	}

	public class AndroidJavaObject
	{
		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)(object)new AndroidJavaObject(); }

		// Pay(callback object, callback method, ...): the answer goes back as UnitySendMessage does.
		public void CallStatic(string methodName, params object[] args)
		{
			string[] pay = (string[])args;
			GameObject.Find(pay[0]).SendMessage(pay[1], Billing.answer);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
