// Stand-in for the Google Mobile Ads plug-in: no ad network. An ad loads at once when it has a unit id and fails
// to load without one; showing a loaded ad raises its events in their order and unloads it.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class Reward : EventArgs {
	}

	public class Ad {
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		bool loaded;

		protected void Load(string unit) {
			loaded = !string.IsNullOrEmpty(unit);
			if (loaded) {
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			} else {
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
			}
		}
		public bool IsLoaded() {
			return loaded;
		}
		// A loaded ad opens and unloads; one that is not loaded does not open.
		protected bool Open() {
			if (!loaded) {
				return false;
			}
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			return true;
		}
		protected void Close() {
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd : Ad {
		string unit;
		public InterstitialAd(string unit) {
			this.unit = unit;
		}
		public void LoadAd(AdRequest request) {
			Load(unit);
		}
		public void Show() {
			if (Open()) {
				Close();
			}
		}
	}

	public class RewardBasedVideoAd : Ad {
		// One for the app; a host that launches it anew sets a new one.
		public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string unit) {
			Load(unit);
		}
		public void Show() {
			if (Open()) {
				OnAdStarted?.Invoke(this, EventArgs.Empty);
				OnAdRewarded?.Invoke(this, new Reward());
				Close();
			}
		}
	}
}
