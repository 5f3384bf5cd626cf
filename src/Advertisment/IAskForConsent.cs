using System;
using UnityEngine;
using Advertisment;

namespace Advertisment
{
	/// <summary>
	/// ConsentResult holds an answer only when ConsentExists reports that one was given.
	/// </summary>
	public interface  IAskForConsent
	{
		event Action<bool> OnConsentAnswer; //<bool> is consent value

		bool ConsentExists{ get; } //does there exist an answer or not 
		bool ConsentResult{ get; } // what exactly the answer is

		void Ask();
	}
}
