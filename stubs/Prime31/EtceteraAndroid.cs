// Stand-in for the Prime31 Etcetera plug-in for Android (toasts, share sheet, review prompts): prints what would be shown.
using System;

namespace Prime31
{
	public class EtceteraAndroid
	{
		public static void showToast(string text, bool useShortDuration)
		{
			Console.WriteLine("Etcetera: toast: " + text);
		}

		public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string pathToImage)
		{
			Console.WriteLine("Etcetera: share sheet '" + chooserText + "': " + subject + ": " + text + " [image " + pathToImage + "]");
		}

		/// <summary>
		/// Only prints; unlike the plug-in, it counts no launches and never shows the prompt later.
		/// </summary>
		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
		{
			Console.WriteLine("Etcetera: review prompt '" + title + "' scheduled after " + launchesUntilPrompt + " launches and " + hoursUntilFirstPrompt + " hours, then every " + hoursBetweenPrompts + " hours");
		}

		public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
		{
			Console.WriteLine("Etcetera: review prompt '" + title + "': " + message);
		}

		public static void openReviewPageInPlayStore(bool isAmazonAppStore)
		{
			Console.WriteLine("Etcetera: store review page opened");
		}
	}
}
