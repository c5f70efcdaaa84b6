// Stand-in for the Google Mobile Ads Unity plug-in (namespace GoogleMobileAds.Api): InterstitialAd,
// AdRequest and its Builder, plus the two type names that the SDK's own files in
// src/GoogleMobileAds/Api refer to. An ad loads at once, shows nothing and closes, raising the
// events AdMobHelper waits for (OnAdLoaded, OnAdOpening, OnAdClosed).

using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// A full-screen ad for one ad unit.
	/// </summary>
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private readonly string m_AdUnitId;
		private bool m_isLoaded;

		public InterstitialAd(string adUnitId)
		{
			m_AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[AdMob stand-in] loaded interstitial " + m_AdUnitId + " (test devices: " + request.TestDevices.Count + ")");
			m_isLoaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return m_isLoaded;
		}

		/// <summary>
		/// Shows nothing: the ad opens and closes. A loaded ad is shown once.
		/// </summary>
		public void Show()
		{
			if (!m_isLoaded) {
				Debug.Log("[AdMob stand-in] interstitial " + m_AdUnitId + " is not loaded");
				return;
			}
			m_isLoaded = false;
			Debug.Log("[AdMob stand-in] interstitial " + m_AdUnitId + " shown and closed");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			m_isLoaded = false;
		}
	}

	/// <summary>
	/// Targeting for one ad load; built with AdRequest.Builder.
	/// </summary>
	public class AdRequest
	{
		public List<string> TestDevices { get; private set; }

		private AdRequest(Builder builder)
		{
			TestDevices = new List<string>(builder.m_TestDevices);
		}

		public class Builder
		{
			internal readonly List<string> m_TestDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				m_TestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(this);
			}
		}
	}

	// Named by src/GoogleMobileAds/Api/ICustomInAppPurchase.cs and IDefaultInAppPurchaseProcessor.cs;
	// nothing in src/ uses their members.
	public enum PurchaseResolutionType
	{
	}

	public interface IInAppPurchaseResult
	{
	}
}
