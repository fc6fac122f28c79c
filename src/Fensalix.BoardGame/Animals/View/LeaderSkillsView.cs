/*
 * Shows each player's leader skill and, during selection, a row of candidate skill icons with one
 * highlighted, plus a detail panel for the focused skill. All content comes from the view-model
 * delegate given to InitializeView, which must run before the other setters. The focused index is
 * kept in m_SelectingIndex, separate from the candidate list, so it survives list replacement and
 * is reapplied when a new list arrives. A value of -1 means nothing is focused.
 */
using Fensalix.BoardGame.Animals.Model;
using HeavisideCreations;
using HeavisideCreations.Sts;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class LeaderSkillsView : MonoBehaviourEx, ILeaderSkillsView
    {
        [SerializeField] private GameObject[] m_LeaderSkillViewObjects = default;

        [SerializeField] private GameObject m_SelectingLeaderSkillViewObject = default;

        [SerializeField] private Transform[] m_SelectableLeaderSkillViewLocators = default;

        private Func<ILeaderSkillMaster, IViewModel> m_GetLeaderSkillViewModel;

        private IReadOnlyList<ILeaderSkillMaster> m_SelectableLeaderSkills;
        private ILeaderSkillView[] m_SelectableLeaderSkillViews;

        private int m_SelectingIndex = -1;

        public void InitializeView(Func<ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel)
        {
            m_GetLeaderSkillViewModel = getLeaderSkillViewModel;
            foreach (var obj in m_LeaderSkillViewObjects)
            {
                obj.SetActive(false);
            }
            m_SelectingLeaderSkillViewObject.SetActive(false);
        }

        public void FinalizeView()
        {
            foreach (var obj in m_LeaderSkillViewObjects)
            {
                obj.SetActive(false);
            }
            m_SelectingLeaderSkillViewObject.SetActive(false);
        }

        public void SetSelectableLeaderSkills(IReadOnlyList<ILeaderSkillMaster> selectableLeaderSkills)
        {
            m_SelectableLeaderSkills = selectableLeaderSkills;
            // Previous icons are destroyed before the new list is built, so repeated calls never
            // stack icons.
            if (m_SelectableLeaderSkillViews != null)
            {
                foreach (var view in m_SelectableLeaderSkillViews)
                {
                    view.Dispose();
                }
                m_SelectableLeaderSkillViews = null;
            }

            if (m_SelectableLeaderSkills != null)
            {
                // Icons are capped at the locator count: 5 skills with 3 locators yield 3 icons,
                // and skills 3 and 4 get none.
                m_SelectableLeaderSkillViews = new ILeaderSkillView[Math.Min(selectableLeaderSkills.Count, m_SelectableLeaderSkillViewLocators.Length)];
                for (int i = 0; i < selectableLeaderSkills.Count; i++)
                {
                    if (i >= m_SelectableLeaderSkillViewLocators.Length) break;

                    // The prefab comes from the view model's "ViewPrefab" argument. It is parented
                    // to the locator with a zeroed local pose, so it sits exactly on the locator.
                    var view = UnityEngine.Object.Instantiate((m_GetLeaderSkillViewModel(selectableLeaderSkills[i]).ExposeArgs()["ViewPrefab"] as GameObject), m_SelectableLeaderSkillViewLocators[i]);
                    view.transform.localPosition = Vector3.zero;
                    view.transform.localRotation = Quaternion.identity;
                    m_SelectableLeaderSkillViews[i] = view.GetComponent<ILeaderSkillView>();
                }
                // Reapplies the stored focus to the newly created icons.
                SetSelectingLeaderSkill(m_SelectingIndex);
            }
            else
            {
                // With no list, only the detail panel is hidden; the per-player objects are left
                // as they are.
                m_SelectingLeaderSkillViewObject.SetActive(false);
            }
        }

        public void SetLeaderSkillFocusingIndex(int index)
        {
            // Repeating the same index does nothing. When there is no list, the index is only
            // stored for the next SetSelectableLeaderSkills.
            if (m_SelectingIndex != index)
            {
                m_SelectingIndex = index;
                if (m_SelectableLeaderSkills != null)
                {
                    SetSelectingLeaderSkill(index);
                }
            }
        }

        private void SetSelectingLeaderSkill(int index)
        {
            // Icon i is highlighted only when i equals index, so -1 clears every highlight.
            for (int i = 0; i < m_SelectableLeaderSkillViews.Length; i++)
            {
                m_SelectableLeaderSkillViews[i].SetIsSelected(i == index);
            }

            // Checks against the skill list, not the icons: with 5 skills and 3 icons, index 4
            // shows the detail panel while no icon is highlighted.
            if (index >= 0 && index < m_SelectableLeaderSkills.Count)
            {
                m_SelectingLeaderSkillViewObject.SetActive(true);
                var sink = m_SelectingLeaderSkillViewObject.GetComponent<ISink>();
                var viewModel = m_GetLeaderSkillViewModel(m_SelectableLeaderSkills[index]);
                sink.ReceiveArgs(viewModel.ExposeArgs());
            }
            else
            {
                m_SelectingLeaderSkillViewObject.SetActive(false);
            }
        }

        public void SetLeaderSkill(int playerIndex, ILeaderSkillMaster leaderSkill)
        {
            // playerIndex indexes m_LeaderSkillViewObjects directly. The object is activated
            // before its ISink receives the view model's arguments.
            m_LeaderSkillViewObjects[playerIndex].SetActive(true);
            var sink = m_LeaderSkillViewObjects[playerIndex].GetComponent<ISink>();
            var viewModel = m_GetLeaderSkillViewModel(leaderSkill);
            sink.ReceiveArgs(viewModel.ExposeArgs());
        }
    }
}
