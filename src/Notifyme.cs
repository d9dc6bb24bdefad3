using UnityEngine;

public class Notifyme : MonoBehaviour {

	public static string toLetters(long bigNumber)
	{
		// Suffixes stop at B; from 13 digits up no suffix is added, so 1234567890123 prints as
		// "1.23".
		string[] s = new string[] { "", "k", "M", "B"};


		string bigNumberStr = bigNumber.ToString();
		string finalStr;
		// Number of whole thousands groups: 7 digits gives (7-1)/3 = 2, which selects "M".
		int numDigitGroups = (bigNumberStr.Length - 1) / 3;  // determine which power of 1000 the number is closest to.
		string suffix = string.Empty;
		int modThreeDigits = bigNumberStr.Length % 3;
		if (bigNumberStr.Length <= 3) {
			finalStr = bigNumberStr;
		}
		else
		{ 

			if (numDigitGroups < s.Length)
			{
				suffix = s[numDigitGroups];

			}

			// Always three significant digits, truncated: 1234567 becomes "123M", then the point
			// makes "1.23M". For a negative number the minus sign takes one of these three places.
			finalStr = bigNumberStr.Substring(0, 3) + suffix;  // grab the first 3 digits for printing

			if (modThreeDigits != 0)
			{
				finalStr = finalStr.Insert(modThreeDigits, ".");  // add the decimal point
			}

		}

		return finalStr;

	}

	void Start () {
	}
}

public static class NotifymeExtensions {

	public static string toLetters(this int number)
	{
		return Notifyme.toLetters(number);
	}
}
