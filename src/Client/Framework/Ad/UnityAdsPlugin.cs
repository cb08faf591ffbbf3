/*
 * Plays Unity Ads rewarded video through AdPlugin. Initialize runs its base only while state is
 * None. Show checks readiness, then plays the rewardedVideo placement. The result callback then
 * reports true or false to the caller, and a finished view also goes to onFinishedForController.
 */
namespace Client.Framework.Ad {
    using Client.Framework.Ad;
    using UnityEngine;
    using UnityEngine.Advertisements;

    /// <summary>
    /// Unity Ads リワード広告プラグイン
    /// </summary>
    public class UnityAdsPlugin : AdPlugin {
        /// <summary>
        /// リワードプレイスメントID
        /// </summary>
        const string RewardedZoneId = "rewardedVideo";

        public UnityAdsPlugin() : base() {
            
        }

        public override void Initialize(System.Action<bool> onFinishedForController) {
            // Once state has left None, later calls return without reaching base.Initialize.
            if( state != State.None ) {
                return;
            }
            
            base.Initialize( onFinishedForController );
            state = State.Initalised;
        }

        public override bool IsReady() {
            return Advertisement.IsReady(RewardedZoneId);
        }

        public override void Show(System.Action<bool> onFinished) {

            // This is stored before the readiness check because UnityAdMovieResult calls it later.
            this.onFinished = onFinished;

            if( IsReady() ) {
                state = State.Playing;
                var options = new ShowOptions()    { resultCallback = UnityAdMovieResult };
                Advertisement.Show(RewardedZoneId, options );
            } else {
                // When not ready, this fails at once and leaves state unchanged.
                onFinished( false );
            }
        }

        void UnityAdMovieResult( ShowResult result  ) {

			switch (result) {
			case ShowResult.Finished:
                    // Only a fully watched ad notifies the controller, and it does so before the
                    // caller.
                    onFinishedForController(true);
                    onFinished(true);
					break;
			// Skipped and failed views report false to the caller only, and state stays Playing.
			case ShowResult.Skipped: onFinished(false);  break;
			case ShowResult.Failed:  onFinished(false);  break;
			}
        }
    }
}
