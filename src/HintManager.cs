using UnityEngine;

namespace Beltelio.ObteBex.TimeAdventure
{
    /// <summary>
    /// Hints given for the stage being played, and the rewarded videos that pay for them. Kept over scene
    /// loads as FadeManager is; the first instance initializes both ad managers once.
    /// </summary>
    public class HintManager : SingletonMonoBehaviour<HintManager>
    {
        private bool isHint1Set;
        private bool isHint2Set;
        private bool isHint3Set;

        public void Awake()
        {
            if (this != SingletonMonoBehaviour<HintManager>.Instance)
            {
                Destroy(this);
                return;
            }

            DontDestroyOnLoad(gameObject);

            SingletonBase<TAUnityAdsManager>.Instance.Initialize();
            SingletonBase<TAAdColonyManager>.Instance.Initialize();
        }

        public void SetHint1ForStage()
        {
            isHint1Set = true;
        }

        public void SetHint2ForStage()
        {
            isHint2Set = true;
        }

        public void SetHint3ForStage()
        {
            isHint3Set = true;
        }

        public void UnsetHintFlag()
        {
            isHint1Set = false;
            isHint2Set = false;
            isHint3Set = false;
        }

        public bool CanShowHint1()
        {
            return !isHint1Set && SingletonBase<TAUnityAdsManager>.Instance.IsReady();
        }

        // Hint 2 is paid by the second ad network.
        public bool CanShowHint2()
        {
            return isHint1Set && !isHint3Set && SingletonBase<TAAdColonyManager>.Instance.IsReady();
        }

        public bool CanShowHint3()
        {
            return isHint1Set && !isHint3Set && SingletonBase<TAUnityAdsManager>.Instance.IsReady();
        }

        public void ShowVideoAd()
        {
            SingletonBase<TAUnityAdsManager>.Instance.Show();
        }

        public void ShowVideoAd2()
        {
            SingletonBase<TAAdColonyManager>.Instance.Show();
        }
    }
}
