// Stand-in for the engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable, AndroidJavaException) and for the few Java classes the game reaches through
// it. The device here has only what the game uses: com.unity3d.player.UnityPlayer with its
// currentActivity (runOnUiThread runs the runnable at once); android.app.AlertDialog$Builder and the
// AlertDialog it creates, for the native yes/no dialog (src/TitlePanel.cs, src/PausePanel.cs); the
// application context, its PackageManager and the app's PackageInfo (versionName is
// Application.version), for src/VersionCheck.cs; and the app's notification plugin, whose
// sendNotification prints what would be shown and when (src/LocaleNotificationManager.cs). Any other
// class, method or field throws AndroidJavaException as Unity does when the Java side lacks it.
// A shown dialog waits for the host: AndroidDialog.Answer(yes) clicks its Ok or No button, which
// calls the game's listener through AndroidJavaProxy.Invoke, as Unity does.

using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	/// <summary>
	/// A Java exception surfaced to C#.
	/// </summary>
	public sealed class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// A Java object on the device.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
		internal const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
		internal const string DialogBuilderClass = "android.app.AlertDialog$Builder";
		internal const string DialogClass = "android.app.AlertDialog";
		internal const string ContextClass = "android.app.Application";
		internal const string PackageManagerClass = "android.content.pm.PackageManager";
		internal const string PackageInfoClass = "android.content.pm.PackageInfo";
		internal const string NotificationClass = "net.renrolix.goriojump.LocaleNotification";
		internal const string PackageName = "net.renrolix.goriojump";

		private static AndroidJavaObject s_CurrentActivity;

		internal readonly string m_ClassName;

		// AlertDialog.Builder and AlertDialog state.
		internal string m_Message;
		internal string m_PositiveText;
		internal string m_NegativeText;
		internal AndroidJavaProxy m_PositiveListener;
		internal AndroidJavaProxy m_NegativeListener;

		/// <summary>
		/// new in Java. Only android.app.AlertDialog$Builder can be constructed on this device.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
			: this(className)
		{
			if (className != DialogBuilderClass) {
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}

		internal AndroidJavaObject(string className)
		{
			m_ClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Invoke(methodName, args);
		}

		/// <summary>
		/// A static method call: only the notification plugin's sendNotification(activity, message, sec),
		/// which prints the notification that would be shown sec seconds later.
		/// </summary>
		public void CallStatic(string methodName, params object[] args)
		{
			if (m_ClassName == NotificationClass && methodName == "sendNotification") {
				Debug.Log("[Android stand-in] notification in " + args[2] + " s: " + args[1]);
				return;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method with name='" + methodName + "' in class " + m_ClassName);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			if (m_ClassName == PackageInfoClass) {
				switch (fieldName) {
				case "versionName":
					return (FieldType)(object)Application.version;
				}
			}
			throw NoSuchField(fieldName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == UnityPlayerClass && fieldName == "currentActivity") {
				if (s_CurrentActivity == null) {
					s_CurrentActivity = new AndroidJavaObject(ActivityClass);
				}
				return (FieldType)(object)s_CurrentActivity;
			}
			if (m_ClassName == PackageManagerClass && fieldName == "GET_ACTIVITIES") {
				return (FieldType)(object)1;
			}
			throw NoSuchField(fieldName);
		}

		/// <summary>
		/// Releases the reference to the Java object; nothing is held here.
		/// </summary>
		public void Dispose()
		{
		}

		private object Invoke(string methodName, object[] args)
		{
			switch (m_ClassName) {
			case ActivityClass:
				if (methodName == "runOnUiThread") {
					((AndroidJavaRunnable)args[0])();
					return null;
				}
				if (methodName == "getApplicationContext") {
					return new AndroidJavaObject(ContextClass);
				}
				break;
			case ContextClass:
				if (methodName == "getPackageManager") {
					return new AndroidJavaObject(PackageManagerClass);
				}
				if (methodName == "getPackageName") {
					return PackageName;
				}
				break;
			case PackageManagerClass:
				if (methodName == "getPackageInfo") {
					return new AndroidJavaObject(PackageInfoClass);
				}
				break;
			case DialogBuilderClass:
				switch (methodName) {
				case "setMessage":
					m_Message = (string)args[0];
					return this;
				case "setCancelable":
					// Not cancelable either way: the host can only press a button.
					return this;
				case "setPositiveButton":
					m_PositiveText = (string)args[0];
					m_PositiveListener = (AndroidJavaProxy)args[1];
					return this;
				case "setNegativeButton":
					m_NegativeText = (string)args[0];
					m_NegativeListener = (AndroidJavaProxy)args[1];
					return this;
				case "create":
					AndroidJavaObject dialog = new AndroidJavaObject(DialogClass);
					dialog.m_Message = m_Message;
					dialog.m_PositiveText = m_PositiveText;
					dialog.m_PositiveListener = m_PositiveListener;
					dialog.m_NegativeText = m_NegativeText;
					dialog.m_NegativeListener = m_NegativeListener;
					return dialog;
				}
				break;
			case DialogClass:
				if (methodName == "show") {
					AndroidDialog.Show(this);
					return null;
				}
				break;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + m_ClassName);
		}

		private AndroidJavaException NoSuchField(string fieldName)
		{
			return new AndroidJavaException("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + m_ClassName);
		}
	}

	/// <summary>
	/// A Java class, for its static members. Only com.unity3d.player.UnityPlayer and the notification
	/// plugin exist here.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
			if (className != UnityPlayerClass && className != NotificationClass) {
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}
	}

	/// <summary>
	/// A C# implementation of a Java interface. Java calls reach it through Invoke, which calls the
	/// public method of the same name whose parameters take the arguments.
	/// </summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
				if (method.Name != methodName || !Accepts(method.GetParameters(), args)) {
					continue;
				}
				try {
					return method.Invoke(this, args) as AndroidJavaObject;
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			throw new Exception("No such proxy method: " + GetType() + "." + methodName);
		}

		private static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length) {
				return false;
			}
			for (int i = 0; i < args.Length; i++) {
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i])) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Stand-in only, no Unity counterpart: the native AlertDialog last shown on this device, for the
	/// host to read and answer. A newer dialog replaces an unanswered one.
	/// </summary>
	public static class AndroidDialog
	{
		// DialogInterface.BUTTON_POSITIVE / BUTTON_NEGATIVE, passed to the listener as "which".
		private const int ButtonPositive = -1;
		private const int ButtonNegative = -2;

		private static AndroidJavaObject s_Showing;

		internal static void Show(AndroidJavaObject dialog)
		{
			s_Showing = dialog;
			Debug.Log("[Android stand-in] dialog: " + dialog.m_Message + " [" + dialog.m_PositiveText + "/" + dialog.m_NegativeText + "]");
		}

		/// <summary>
		/// Presses the positive (yes) or negative (no) button: the dialog closes and the game's
		/// listener for that button gets onClick(dialog, which).
		/// </summary>
		public static void Answer(bool yes)
		{
			if (s_Showing == null) {
				throw new InvalidOperationException("No Android dialog is showing.");
			}
			AndroidJavaObject dialog = s_Showing;
			s_Showing = null;
			AndroidJavaProxy listener = yes ? dialog.m_PositiveListener : dialog.m_NegativeListener;
			if (listener != null) {
				listener.Invoke("onClick", new object[] { dialog, yes ? ButtonPositive : ButtonNegative });
			}
		}
	}
}
