/*
 * Unity IAP manager that takes the base configuration builder, adds the Google Play public key
 * from ServicesIds, and returns that builder.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Store
{
	public class GooglePlayInAppManager : UnityIAPManager
	{	
		protected override ConfigurationBuilder GetConfigurationBuilder()
		{
			ConfigurationBuilder builder= base.GetConfigurationBuilder();
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(ServicesIds.GooglePlayRSAToken);
			return builder;
		}

		protected override void StartRestorePurchases()
		{

		}
	}
}
