/*
 * Persistent singleton that sets up Android AdMob banner and interstitial ads and exposes calls to
 * show, hide, refresh, move and resize them. Start configures the shared controller, subscribes to
 * interstitial events and delays banner creation by time seconds, so bannerInstance stays null
 * until then. Position and size changes destroy the current banner and create a replacement that
 * keeps whichever attribute is not being changed.
 */
using UnityEngine;




public class PubliMngr : Singletone<PubliMngr>   {
		[HideInInspector]
		private GoogleMobileAdBanner bannerInstance ;
		public int publiCount = 0;
		// instansiate this to banner instance object variable

		private bool IsInterstisialsAdReady = false;
		
		public string MY_AD_UNIT_ID  = "YOUR_ADMOB_BANNER_UNIT_ID";
		public string MY_AD_INSTERTITIAL_UNIT_ID  = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		
		public  TextAnchor posicion = TextAnchor.LowerCenter;
		
		[SerializeField]
		public GADBannerSize tipo = GADBannerSize.SMART_BANNER;
		
		

		
		public float time = 1.0f;


		
		
		void Start() {

			Singletone<AndroidAdMobController>.instance.Init(MY_AD_UNIT_ID );
			Singletone<AndroidAdMobController>.instance.SetInterstisialsUnitID( MY_AD_INSTERTITIAL_UNIT_ID  );
			Singletone<AndroidAdMobController>.instance.SetGender( GoogleGenger.Unknown  ); 
			Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded );

			Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen );
      
            
                        Invoke("CreateAdMob",time);
			// Keeps this object, and with it the banner reference, alive across scene loads.
			DontDestroyOnLoad (this.gameObject);
            
    }

		private void CreateAdMob() {
			bannerInstance = Singletone<AndroidAdMobController>.instance.CreateAdBanner(posicion, tipo);
		}

		public void HideAdMob() {

			bannerInstance.Hide();
				
		}

		public void ShowAdMob() {
			bannerInstance.Show();

		}

		public void RefreshAdMob() {
			
			bannerInstance.Refresh();

		}
		
		
		
		public void StartAdMobInterstitial() {
			Singletone<AndroidAdMobController>.instance.StartInterstitialAd();
		}
		
		public void LoadAdMobInterstitial() {
			Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
		}
		
		public void ShowAdMobInterstitial() {
			Singletone<AndroidAdMobController>.instance.ShowInterstitialAd();
		}




        /// <summary>
        /// Starts the interstitial four seconds after the request rather than immediately.
        /// </summary>
        public void ShowInterstitialPubli() {

            Invoke("StartAdMobInterstitial", 4.0f);
        }


		public void ChangePos(TextAnchor pos) {

			// Does nothing before CreateAdMob has run; otherwise reads the current size so the
			// recreated banner keeps it at the new anchor.
			if (bannerInstance != null) {
				GADBannerSize tamanio = bannerInstance.size;

				Singletone<AndroidAdMobController>.instance.DestroyBanner( bannerInstance.id );

				bannerInstance = Singletone<AndroidAdMobController>.instance.CreateAdBanner(pos, tamanio);

				
			}
			
		}



		public void ChangeSize(GADBannerSize size) {

			if (bannerInstance != null) {
			
			// Mirror of ChangePos: the current anchor is kept and only the size changes.
			TextAnchor posicionActual = bannerInstance.anchor;
			
			Singletone<AndroidAdMobController>.instance.DestroyBanner( bannerInstance.id );
				
			bannerInstance = Singletone<AndroidAdMobController>.instance.CreateAdBanner( posicionActual ,size);
			
			}
			
		}


		
				
		/// <summary>
		/// Replaces the banner with both new values, and does nothing while no banner exists.
		/// </summary>
		public void ChangeBoth(TextAnchor pos, GADBannerSize size) {
			
			if (bannerInstance != null) {

				Singletone<AndroidAdMobController>.instance.DestroyBanner( bannerInstance.id );
				
				bannerInstance = Singletone<AndroidAdMobController>.instance.CreateAdBanner( pos ,size);
				
			}

		}



		/// <summary>
		/// The loaded and opened events toggle IsInterstisialsAdReady, which is true between load
		/// and display.
		/// </summary>
		private void OnInterstisialsLoaded() {

			IsInterstisialsAdReady = true;
		}

		private void OnInterstisialsOpen() {

			IsInterstisialsAdReady = false;
		}

		private void OnDestroy () {
			// Listeners are removed only while the controller singleton still exists, so teardown
			// does not reach a destroyed controller.
			if(!Singletone<AndroidAdMobController>.IsDestroyed) {

				Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded );

				Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", OnInterstisialsOpen );

            }

		}
}
