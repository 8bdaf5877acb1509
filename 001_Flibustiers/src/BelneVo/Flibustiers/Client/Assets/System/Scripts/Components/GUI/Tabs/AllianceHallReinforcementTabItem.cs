/*
 * One numbered reinforcement row. Init stores the entry's army, hero and position, then fetches
 * the sending user's info over Rpc and binds only when that arrives. Clicking the row toggles a
 * detailed view and turns the arrow through IsRestored. It also rebuilds hero and troop lines in
 * the container, but only when the container is active. A hero line is always marked first in the
 * list; a troop line is first only at index 0 when there is no hero.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;
using I2.Loc;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class AllianceHallReinforcementTabItem : APropertyBindableBehaviour
    {
        [SerializeField] private GameObject _armyInfoContainer;
        [SerializeField] private GenericBindableWidget _heroLinePrefab;
        [SerializeField] private GenericBindableWidget _troopLinePrefab;

        private AHReinforcementEntry _entry;
        private UserInfoCropped _userInfo;
        private ArmyState _army;
        private HeroInfo _heroInfo;
        private int _numberInOrder;
        private bool _isDetailedViewOpened;

        [Bindable]
        private string Number => _numberInOrder.ToString();

        [Bindable]
        private UserInfoCropped UserInfo => _userInfo;

        [Bindable]
        private bool HasUserInfo => _userInfo != null;

        /// <summary>
        /// Reads _userInfo without a null check; the binding that reads it starts only after the
        /// Rpc callback has set it.
        /// </summary>
        [Bindable]
        private string UserName => _userInfo.UserName;

        [Bindable]
        private string ArmyCount => _army.Count.ToCommaString();
        
        [Bindable]
        private bool IsDetailedViewOpened
        {
            get { return _isDetailedViewOpened; }
        }
        
        [Bindable]
        private Quaternion IsRestored
        {
            get
            {
                var restoratingQuaternion = Quaternion.identity;
                // Rotates around the z axis: 0 degrees when collapsed and -90 when the detailed
                // view is open.
                restoratingQuaternion.eulerAngles = new Vector3(0, 0, IsDetailedViewOpened ? -90 : 0);
                return restoratingQuaternion;
            }
        }

        public void Init(AHReinforcementEntry entry, int numberInOrder)
        {
            _entry = entry;
            _army = entry.ReinforcementArmy;
            _heroInfo = entry.HeroInReinforcement;
            _numberInOrder = numberInOrder;

            Rpc.GetUserInfo(entry.ReinforcementId.UserId).Then(info =>
            {
                _userInfo = info;
                // Each arrival of user info resets the row to collapsed before the first bind.
                _isDetailedViewOpened = false;
                MakeBindReadyAndRebindAll();
            });
        }

        public void OnItemClick()
        {
            _isDetailedViewOpened = !_isDetailedViewOpened;
            // These names must match the bindable property names exactly, or the toggle won't
            // reach the view.
            RaisePropertyChanged("IsDetailedViewOpened");
            RaisePropertyChanged("IsRestored");
            
            // FillItems runs after the change notices and rebuilds only if the container is then
            // active in the hierarchy; if not, it returns and the earlier lines stay.
            FillItems();
        }

        private void FillItems()
        {
            if (!_armyInfoContainer.activeInHierarchy) return;
            // Clears earlier lines so that reopening doesn't duplicate them; Unity's Destroy takes
            // effect at the end of the frame.
            foreach (Transform child in _armyInfoContainer.transform)
                Destroy(child.gameObject);

            if (_heroInfo != null)
                InitHeroLine(_heroInfo);

            for (var index = 0; index < _army.Troops.Count; index++)
            {
                // With a hero and three troops, the hero line is first and all troop lines pass
                // false; with no hero, only the troop at index 0 passes true.
                var isFirstInList = index == 0 && _heroInfo == null;
                InitTroopLine(_army.Troops[index], isFirstInList);
            }
            
            RebindAll();
        }

        private void InitHeroLine(HeroInfo hero)
        {
            var heroLine = Instantiate(_heroLinePrefab);
            heroLine.SetValue("HeroAvatar", IconPreloader.LoadHeroAvatar(hero));
            heroLine.SetValue("HeroName", hero.NameInfo.Name);
            heroLine.SetValue("HeroLevel", ScriptLocalization.Level + " " + hero.Level);
            heroLine.SetValue("IsFirstInList", true);
            heroLine.SetValue("HeroTypeIcon", IconPreloader.LoadHeroClassIcon((HeroKind)hero.SkinInfo.Skin));
            // Passing false keeps the prefab's local layout values rather than its world position
            // under the new parent.
            heroLine.transform.SetParent(_armyInfoContainer.transform, false);
            heroLine.gameObject.SetActive(true);
            heroLine.MakeBindReadyAndRebindAll();
        }

        private void InitTroopLine(Troop troop, bool isFirstInList)
        {
            var troopLine = Instantiate(_troopLinePrefab);
            troopLine.SetValue("TroopIcon", IconPreloader.LoadIcon(troop.CombatUnitType));
            troopLine.SetValue("TroopName", troop.CombatUnitType.GetLocalizedName());
            troopLine.SetValue("TroopCount", troop.Amount.ToCommaString());
            troopLine.SetValue("IsFirstInList", isFirstInList);
            troopLine.SetValue("TierFrame", IconPreloader.LoadFrame(troop.CombatUnitType));
            troopLine.transform.SetParent(_armyInfoContainer.transform, false);
            troopLine.gameObject.SetActive(true);
            troopLine.MakeBindReadyAndRebindAll();
        }

        public void ShowUserInfo()
        {
        }
    }
}
