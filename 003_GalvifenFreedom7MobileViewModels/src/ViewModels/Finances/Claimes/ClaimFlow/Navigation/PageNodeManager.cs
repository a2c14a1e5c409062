/*
 * Keeps a list of root PageNode objects, each able to hold child pages, and a cursor
 * (_currentPage) that marks the root holding the user's position in a claim flow. Step queries
 * such as NextStep and PreviousStep read this structure without moving the cursor, while Next,
 * Back and MovePageBack move it and then ask PageNodeNavigation either to open a step's view or to
 * close the current one. LoadDraft rebuilds the whole list from a saved draft through a
 * FlowBuilder chosen by the draft's flow id. It then replays Next without navigation until the
 * saved step is next, so only the final step is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation
{
    /// <summary>
    /// Works on the roots only; moving between pages inside a root is left to PageNode's own Next,
    /// Back and GetNextPage methods.
    /// </summary>
    public class PageNodeManager : IPageNodeManager
    {
        /// <summary>
        /// Ordered roots; most moves between roots use IndexOf on this list, so each root is
        /// expected to appear only once.
        /// </summary>
        private List<PageNode> _pageNodes = new List<PageNode>();
        private PageNodeNavigation _pageNodeNavigation = new PageNodeNavigation();
        /// <summary>
        /// Set to true only for the duration of GoToCurrentStep inside LoadDraft, so that only the
        /// step reached from a draft gets the modal bundle.
        /// </summary>
        private bool _presentModally;
        /// <summary>
        /// Null means the flow has not started yet, or that Back has left the first root.
        /// </summary>
        private PageNode _currentPage;

        public int CurrentPageNumber
        {
            // Adds each root's GetCurrentPageNumber up to and including the current root; with
            // roots returning 1, 2 and 5 and the second root current, the result is 3.
            get
            {
                if (_currentPage == null)
                {
                    return 0;
                }

                var number = 0;

                foreach (var pageNode in _pageNodes)
                {
                    number += pageNode.GetCurrentPageNumber();

                    if (pageNode == _currentPage)
                    {
                        break;
                    }
                }

                return number;
            }
        }

        public int GetPageNumberForStep(ClaimStep claimStep)
        {
            if (!_pageNodes.Any())
            {
                return 0;
            }

            // The same search object is handed to each root in turn, so whatever FindPageNode
            // records in it carries over from one root to the next until IsFound is set.
            var pageNodeSearch = new PageNodeSearch();
            pageNodeSearch.ClaimStep = claimStep;

            foreach (var pageNode in _pageNodes)
            {
                pageNode.FindPageNode(pageNodeSearch);

                if (pageNodeSearch.IsFound)
                {
                    break;
                }
            }

            if (pageNodeSearch.IsFound)
            {
                return pageNodeSearch.Number;
            }

            return 0;
        }

        /// <summary>
        /// Uses the same search as GetPageNumberForStep, then writes the count onto the node that
        /// was found; an unknown step changes nothing.
        /// </summary>
        public void SetFixedNumberOfChildrenForStep(ClaimStep claimStep, int fixedNumberOfChildren)
        {
            if (!_pageNodes.Any())
            {
                return;
            }

            var pageNodeSearch = new PageNodeSearch();
            pageNodeSearch.ClaimStep = claimStep;

            foreach (var pageNode in _pageNodes)
            {
                pageNode.FindPageNode(pageNodeSearch);

                if (pageNodeSearch.IsFound)
                {
                    break;
                }
            }

            if (pageNodeSearch.IsFound)
            {
                pageNodeSearch.PageNode.FixedNumberOfChildren = fixedNumberOfChildren;
            }
        }

        public int NumberOfPages
        {
            // Counts each root as its NumberOfPages plus one for itself; two roots reporting 2 and
            // 0 give 3 + 1 = 4. Returns 0 before the flow starts, even when roots exist.
            get
            {
                if (_currentPage == null)
                {
                    return 0;
                }

                var numberOfPages = 0;

                foreach (var pageNode in _pageNodes)
                {
                    numberOfPages += pageNode.NumberOfPages() + 1;
                }

                return numberOfPages;
            }
        }

        public ClaimStep CurrentStep
        {
            get
            {
                if (_currentPage != null)
                {
                    return _currentPage.GetCurrentStep();
                }

                throw new Exception("Can not get CurrentStep because _currentPage is null");
            }
        }

        public ClaimStep NextStep
        {
            // Looks ahead without moving: it tries the next page inside the current root, then
            // falls back to the following root's current step. Before the flow starts it gives the
            // first root's step.
            get
            {
                if (_currentPage == null)
                {
                    if (_pageNodes.Any())
                    {
                        return _pageNodes.First().GetCurrentStep();
                    }

                    throw new Exception("can't find next step because there are no pages");
                }

                var nextPageInCurrentStep = _currentPage.GetNextPage();

                if (nextPageInCurrentStep == null)
                {
                    if (_currentPage == _pageNodes.Last())
                    {
                        throw new Exception("can't find next step because there are no more steps");
                    }

                    var currentIndex = _pageNodes.IndexOf(_currentPage);
                    return _pageNodes.ElementAt(currentIndex + 1)
                                     .GetCurrentStep();
                }

                return nextPageInCurrentStep.ClaimStep;
            }
        }

        public ClaimStep PreviousStep
        {
            // Looks back without moving. When the current root is at its first page, its own step
            // is the answer; otherwise it tries the previous page in the root, then the preceding
            // root's current step.
            get
            {
                if (_currentPage == null)
                {
                    throw new Exception("can't find previous step because _currentPage is null");
                }

                if (_currentPage.IsAtFirstPage())
                {
                    return _currentPage.ClaimStep;
                }

                var previousPageInCurrentStep = _currentPage.GetPreviousPage();

                if (previousPageInCurrentStep == null)
                {
                    if (_currentPage != _pageNodes.First())
                    {
                        var currentIndex = _pageNodes.IndexOf(_currentPage);
                        return _pageNodes.ElementAt(currentIndex - 1)
                                         .GetCurrentStep();
                    }

                    throw new Exception("can't find previous step because _currentPage is the first page");
                }

                return previousPageInCurrentStep.ClaimStep;
            }
        }

        private bool IsAtFirstStep
        {
            // Back reads this first so that it only reads PreviousStep when PreviousStep will not
            // throw on the first root.
            get
            {
                if (_currentPage == null)
                {
                    return true;
                }

                if (_currentPage.IsAtFirstPage())
                {
                    return false;
                }

                if (_currentPage.GetPreviousPage() == null)
                {
                    if (_currentPage != _pageNodes.First())
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Throws on an empty list because of First(); it also resets the navigation history so
        /// that it holds only the first step.
        /// </summary>
        public void SetToFirstPage()
        {
            _currentPage = _pageNodes.First();
            _pageNodeNavigation.ClearAndSetFirstPage(_currentPage.ClaimStep);
        }

        /// <summary>
        /// With navigate false only the cursor moves, which is how GoToCurrentStep fast-forwards
        /// through a draft without showing pages.
        /// </summary>
        public async Task Next(IMvxViewModel currentViewModel, ClaimFlowParameter parameter, bool navigate = true)
        {
            var modalPresentationBundle = _presentModally ? _modalPresentationBundle : null;

            if (_currentPage == null)
            {
                if (!_pageNodes.Any())
                {
                    throw new Exception("Can't go next because there are no pages");
                }

                _currentPage = _pageNodes.First();

                if (navigate)
                {
                    await _pageNodeNavigation.NavigateToStep(_currentPage.ClaimStep, parameter, modalPresentationBundle);
                }
            }
            else
            {
                // Next() advances inside the current root, unlike GetNextPage, which only looks
                // ahead.
                var nextPageInCurrentStep = _currentPage.Next();

                if (nextPageInCurrentStep != null)
                {
                    if (navigate)
                    {
                        // If the target step is the one PageNodeNavigation navigated from before,
                        // the view already below is reused by closing the current one instead of
                        // stacking a duplicate.
                        if (nextPageInCurrentStep.ClaimStep == _pageNodeNavigation.GetPreviouslyNavigatedStep())
                        {
                            await _pageNodeNavigation.CloseCurrentPage(currentViewModel);
                        }
                        else
                        {
                            await _pageNodeNavigation.NavigateToStep(nextPageInCurrentStep.ClaimStep, parameter, modalPresentationBundle);
                        }
                    }
                }
                else
                {
                    if (_currentPage == _pageNodes.Last())
                    {
                        throw new Exception("can not go to next page because we are already at the end");
                    }

                    var currentIndex = _pageNodes.IndexOf(_currentPage);
                    // The root the cursor moves into is used at its current step, with no reset to
                    // its first page.
                    _currentPage = _pageNodes.ElementAt(currentIndex + 1);

                    if (navigate)
                    {
                        if (_currentPage.ClaimStep == _pageNodeNavigation.GetPreviouslyNavigatedStep())
                        {
                            await _pageNodeNavigation.CloseCurrentPage(currentViewModel);
                        }
                        else
                        {
                            await _pageNodeNavigation.NavigateToStep(_currentPage.ClaimStep, parameter, modalPresentationBundle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to Next, navigating only when navigate, forwardTransition, onDoubleTap and
        /// enableDraft are all true.
        /// </summary>
        Task IPageNodeManager.Next(IMvxViewModel viewModel, ClaimFlowParameter parameter, bool navigate, bool forwardTransition, bool onDoubleTap, bool enableDraft) =>
            Next(viewModel, parameter, navigate && forwardTransition && onDoubleTap && enableDraft);

        public async Task Back(IMvxViewModel currentViewModel, ClaimFlowParameter parameter)
        {
            // Worked out before MovePageBack, because that call changes _currentPage and
            // PreviousStep would then describe a different position.
            ClaimStep? previousStep = null;

            if (!IsAtFirstStep)
            {
                previousStep = PreviousStep;
            }

            var peekedPage = MovePageBack();

            // Closing is chosen only when the page actually reached, the expected previous step
            // and the navigation history all agree; otherwise the new current step is opened
            // without a modal bundle. If the cursor was cleared, nothing is shown.
            if (peekedPage != null && peekedPage.ClaimStep == previousStep && previousStep == _pageNodeNavigation.GetPreviouslyNavigatedStep())
            {
                await _pageNodeNavigation.CloseCurrentPage(currentViewModel);
            }
            else
            {
                if (_currentPage != null)
                {
                    await _pageNodeNavigation.NavigateToStep(_currentPage.GetCurrentStep(), parameter, null);
                }
            }
        }

        /// <summary>
        /// Returns the page moved to: the root's previous page, or the preceding root after
        /// GoToLastPage has placed it on its last page. At the first root it clears the cursor and
        /// returns null.
        /// </summary>
        private PageNode MovePageBack()
        {
            PageNode peekedPage = null;

            if (_currentPage != null)
            {
                peekedPage = _currentPage.Back();

                if (peekedPage == null)
                {
                    if (_currentPage != _pageNodes.First())
                    {
                        var currentIndex = _pageNodes.IndexOf(_currentPage);
                        _currentPage = _pageNodes.ElementAt(currentIndex - 1);
                        _currentPage.GoToLastPage();

                        peekedPage = _currentPage;
                    }
                    else
                    {
                        _currentPage = null;
                    }
                }
            }

            return peekedPage;
        }

        public void ClearPagesAtCurrentPage()
        {
            // Before the flow starts, the whole root list is emptied; otherwise only the current
            // root's own pages are affected.
            if (_currentPage == null)
            {
                _pageNodes.Clear();
                return;
            }

            _currentPage.ClearPagesAtCurrentPage();
        }

        /// <summary>
        /// Keeps roots up to and including the current one; for roots A, B, C with B current, A and
        /// B remain. The list is replaced rather than changed in place.
        /// </summary>
        public void RemovePagesAfterCurrentPage()
        {
            var newList = new List<PageNode>();

            foreach (var pageNode in _pageNodes)
            {
                newList.Add(pageNode);

                if (_currentPage == pageNode)
                {
                    break;
                }
            }

            _pageNodes = newList;
        }

        /// <summary>
        /// Also clears the navigation history, so the next Next starts again from the first root.
        /// </summary>
        public void ClearAllPages()
        {
            _pageNodes.Clear();
            _pageNodeNavigation.Clear();
            _currentPage = null;
        }

        public void ClearPagesAfterCurrentPage()
        {
            if (_currentPage != null)
            {
                // Removes from the list in place; with five roots and the current root at index 1,
                // RemoveRange(2, 3) drops the last three.
                var currentIndex = _pageNodes.IndexOf(_currentPage);

                if (currentIndex + 1 < _pageNodes.Count)
                {
                    _pageNodes.RemoveRange(currentIndex + 1, _pageNodes.Count - currentIndex - 1);
                }
            }
        }

        public void AddPagesToRoot(IEnumerable<ClaimStep> steps)
        {
            _pageNodes.AddRange(steps.Select(x => new PageNode(x)));
        }

        /// <summary>
        /// Every root with a matching step receives the pages directly; every other root is asked
        /// to place them among its own pages through PageNode.AddPagesToStep.
        /// </summary>
        public void AddPagesToStep(IEnumerable<ClaimStep> pages, ClaimStep claimStep)
        {
            foreach (var pageNode in _pageNodes)
            {
                if (pageNode.ClaimStep == claimStep)
                {
                    pageNode.AddPagesInCurrentPage(pages);
                }
                else
                {
                    pageNode.AddPagesToStep(pages, claimStep);
                }
            }
        }

        public void AddPagesInCurrentPage(IEnumerable<ClaimStep> steps)
        {
            // Before the flow starts, the steps become new roots instead.
            if (_currentPage == null)
            {
                AddPagesToRoot(steps);
                return;
            }

            _currentPage.AddPagesInCurrentPage(steps);
        }

        /// <summary>
        /// Passed to NavigateToStep only while _presentModally is set.
        /// </summary>
        private readonly MvxBundle _modalPresentationBundle = new MvxBundle(new Dictionary<string, string> { { "NavigationMode", "WrapInModalWithNavController" } });

        /// <summary>
        /// Clears all state first, so if the flow id has no builder the manager is left empty and
        /// nothing is shown.
        /// </summary>
        public async Task LoadDraft(ClaimDraft claimDraft, bool hasBankInfo, ClaimFlowParameter parameter = null)
        {
            ClearAllPages();

            // A caller's parameter is used as given; otherwise one is built from the draft's
            // MoveId and hasBankInfo.
            var p = parameter ?? new ClaimFlowParameter
            {
                MoveId = claimDraft.MoveId,
                HasBankInfo = hasBankInfo
            };

            FlowBuilder flowBuilder = null;
            switch (claimDraft.UserFlowId)
            {
                case 12:
                    flowBuilder = new HHTFlowBuilder(claimDraft, p);
                    break;
                case 11:
                    flowBuilder = new DITFlowBuilder(claimDraft, p);
                    break;
                case 28:
                    flowBuilder = new MTDFlowBuilder(claimDraft, p);
                    break;
                case 20:
                    flowBuilder = new UATFlowBuilder(claimDraft, p);
                    break;
                case 18:
                    flowBuilder = new SETFlowBuilder(claimDraft, p);
                    break;
                case 23:
                    flowBuilder = new MGFlowBuilder(claimDraft, p);
                    break;
                case 14:
                    flowBuilder = new RTAFlowBuilder(claimDraft, p);
                    break;
                case 17:
                    flowBuilder = new RTLTSFlowBuilder(claimDraft, p);
                    break;
                case 16:
                    flowBuilder = new RTFSFlowBuilder(claimDraft, p);
                    break;
                case 3:
                    flowBuilder = new HPFlowBuilder(claimDraft, p);
                    break;
                case 4:
                    flowBuilder = new HSFlowBuilder(claimDraft, p);
                    break;
                case 2:
                    flowBuilder = new FCFlowBuilder(claimDraft, p);
                    break;
                case 26:
                    flowBuilder = new REIFlowBuilder(claimDraft, p);
                    break;
                case 6:
                    flowBuilder = new SSFlowBuilder(claimDraft, p);
                    break;
                case 8:
                    flowBuilder = new UtilitiesFlowBuilder(claimDraft, p);
                    break;
                case 9:
                    flowBuilder = new VehicleFlowBuilder(claimDraft, p);
                    break;
                case 7:
                    flowBuilder = new TDRAFlowBuilder(claimDraft, p);
                    break;
                case 21:
                    flowBuilder = new RTDRAFlowBuilder(claimDraft, p);
                    break;
                case 24:
                    flowBuilder = new SEEFlowBuilder(claimDraft, p);
                    break;
                case 5:
                    flowBuilder = new REFlowBuilder(claimDraft, p);
                    break;
            }

            if (flowBuilder == null)
            {
                return;
            }

            // The builder's nodes replace the list wholesale, and its DraftState goes onto the
            // parameter, where GoToCurrentStep reads the saved step.
            _pageNodes = flowBuilder.BuildPageNodes();
            p.DraftState = flowBuilder.DraftState;
            SetPagesWithFixedNumberOfChildren(p.DraftState);
            // Travel start and end are stored in AppSettings as JSON only when the draft has them,
            // so values already in AppSettings stay when they are absent.
            if (p.DraftState.TravelStart != null)
            {
                AppSettings.CurrentClaimTravelStart = JsonConvert.SerializeObject(p.DraftState.TravelStart);
            }
            if (p.DraftState.TravelEnd != null)
            {
                AppSettings.CurrentClaimTravelEnd = JsonConvert.SerializeObject(p.DraftState.TravelEnd);
            }

            _presentModally = true;
            await GoToCurrentStep(p);
            _presentModally = false;
            
        }

        /// <summary>
        /// Applies each step-key to child-count pair only when the draft state can map the key to a
        /// claim step.
        /// </summary>
        public void SetPagesWithFixedNumberOfChildren(Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DraftState draftState)
        {
            foreach (var valueTuple in draftState.PagesWithFixedNumberOfChildren())
            {
                if (draftState.HasClaimStep(valueTuple.Key))
                {
                    SetFixedNumberOfChildrenForStep(draftState.GetClaimStep(valueTuple.Key), valueTuple.Value);
                }
            }
        }

        /// <summary>
        /// Calls Next without navigation until the saved step is the next one, then one navigating
        /// Next lands on it. If the saved step is the first step, the loop is skipped. If it is
        /// never found, NextStep throws after the last root.
        /// </summary>
        private async Task GoToCurrentStep(ClaimFlowParameter p)
        {
            ClaimStep currentStep = p.DraftState.UserFlowState.step;

            while (NextStep != currentStep)
            {
                await Next(null, p, false);
            }

            await Next(null, p, true);
        }
    }
}
