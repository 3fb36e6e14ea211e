// Stand-in for Firebase Analytics: nothing is sent; each call prints the event with its parameters.
using System;
using System.Linq;

namespace Firebase.Analytics {
	public class Parameter {
		string text;
		public Parameter(string name, long value) {
			text = name + "=" + value;
		}
		public Parameter(string name, string value) {
			text = name + "=" + value;
		}
		public override string ToString() {
			return text;
		}
	}

	public static class FirebaseAnalytics {
		public const string EventLevelStart = "level_start";
		public const string EventLevelEnd = "level_end";
		public const string EventSignUp = "sign_up";
		public const string ParameterLevelName = "level_name";
		public const string ParameterSuccess = "success";
		public const string ParameterSignUpMethod = "sign_up_method";

		public static void SetCurrentScreen(string screenName, string screenClass) {
			LogEvent("screen_view", new Parameter("screen_name", screenName), new Parameter("screen_class", screenClass));
		}
		public static void LogEvent(string name, string parameterName, long parameterValue) {
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}
		public static void LogEvent(string name, string parameterName, string parameterValue) {
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}
		public static void LogEvent(string name, params Parameter[] parameters) {
			Console.WriteLine(string.Join(" ", parameters.Prepend((object)("analytics " + name))));
		}
	}
}
