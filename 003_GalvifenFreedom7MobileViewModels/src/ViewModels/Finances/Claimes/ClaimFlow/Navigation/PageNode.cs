/*
 * Models the claim flow as a tree of pages: each node keeps ordered child nodes and a CurrentPage
 * cursor to one of them, null when no child is active. Next and Back first let the active child
 * move inside its own subtree, and step to a sibling only when that child returns null.
 * GetNextPage and GetPreviousPage look ahead the same way without moving any cursor. Pages are
 * added or cleared at the deepest active node.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation
{
    public class PageNode
    {
        /// <summary>
        /// CurrentPage is only ever set to a member of this list, so while it is non-null the list
        /// is not empty.
        /// </summary>
        List<PageNode> _pageNodes { get; set; } = new List<PageNode>();
        public readonly ClaimStep ClaimStep;

        /// <summary>
        /// When above zero, NumberOfPages uses it in place of the real direct child count.
        /// </summary>
        public int FixedNumberOfChildren { get; set; }
        public PageNode CurrentPage { get; private set; }

        public PageNode(ClaimStep claimStep)
        {
            ClaimStep = claimStep;
        }

        /// <summary>
        /// Looks backwards without moving. It first takes the active child's answer. If that is
        /// null, it returns null at the first child, returns the child itself when that child rests
        /// on its own first child, and otherwise returns the preceding sibling.
        /// </summary>
        public PageNode GetPreviousPage()
        {
            if (CurrentPage == null) return null;

            var prevChildNode = CurrentPage.GetPreviousPage();
            if (prevChildNode != null)
                return prevChildNode;

            if (CurrentPage == _pageNodes.First())
                return null;

            if (CurrentPage.IsAtFirstPage())
                return CurrentPage;

            var index = _pageNodes.IndexOf(CurrentPage);
            return _pageNodes.ElementAt(index - 1);
        }

        /// <summary>
        /// Looks forwards without moving. It returns the first child when nothing is active, else
        /// the active child's answer, else the next sibling, or null after the last child.
        /// </summary>
        public PageNode GetNextPage()
        {
            if (CurrentPage == null)
            {
                if (_pageNodes.Any())
                    return _pageNodes.First();
                else
                    return null;
            }

            var nextChildNode = CurrentPage.GetNextPage();
            if (nextChildNode != null)
                return nextChildNode;

            if (CurrentPage == _pageNodes.Last())
                return null;

            var index = _pageNodes.IndexOf(CurrentPage);
            return _pageNodes.ElementAt(index + 1);
        }

        /// <summary>
        /// Adds each child's own number up to the active child, plus one at the active child; with
        /// nothing active, it returns the children's sum plus one. Example: leaf children A and B
        /// with B active give 1 + 1 + 1 = 3.
        /// </summary>
        public int GetCurrentPageNumber()
        {
            if (CurrentPage != null)
            {
                int n = 0;
                foreach (var page in _pageNodes)
                {
                    n += page.GetCurrentPageNumber();
                    if (CurrentPage == page)
                    {
                        //We are at the next page
                        n += 1;
                        break;
                    }
                }

                return n;
            }
            else
            {
                int n = 0;
                foreach (var page in _pageNodes)
                {
                    n += page.GetCurrentPageNumber();
                }
                
                return n + 1;
            }
        }
        /// <summary>
        /// Each descendant is counted once, by its parent; a leaf yields 0.
        /// </summary>
        public int NumberOfPages()
        {
            int n;
            if (FixedNumberOfChildren > 0)
                n = FixedNumberOfChildren;
            else
                n = _pageNodes.Count();

            foreach(var page in _pageNodes)
            {
                n += page.NumberOfPages();
            }
            return n;
           
        }

        public PageNode Next()
        {
            if (CurrentPage == null)
            {
                if (_pageNodes.Any())
                {
                    CurrentPage = _pageNodes.First();
                    return CurrentPage;
                }
                else
                    return null;
            }

            var nextChildNode = CurrentPage.Next();
            if (nextChildNode != null)
                return nextChildNode;

            // Running past the last child clears the cursor and returns null, so the parent
            // advances instead.
            if (CurrentPage == _pageNodes.Last())
            {
                CurrentPage = null;
                return null;
            }

            var index = _pageNodes.IndexOf(CurrentPage);
            CurrentPage = _pageNodes.ElementAt(index + 1);
            return CurrentPage;
        }


        public PageNode Back()
        {
            if (CurrentPage == null)
                return null;

            var prevChildNode = CurrentPage.Back();
            if (prevChildNode == null)
            {
                // At the first child the cursor is cleared and this node is returned, so the
                // parent gets a non-null result and stays on this node.
                if (CurrentPage == _pageNodes.First())
                {
                    CurrentPage = null;
                    return this;
                }
                var index = _pageNodes.IndexOf(CurrentPage);
                CurrentPage = _pageNodes.ElementAt(index - 1);
                // Entering a previous sibling from behind lands on that sibling's final page.
                CurrentPage.GoToLastPage();
                return CurrentPage;
            }
            return prevChildNode;
        }

        public void GoToLastPage()
        {
            if (!_pageNodes.Any()) return;

            CurrentPage = _pageNodes.Last();
            CurrentPage.GoToLastPage();
            return;
        }


        public bool IsAtFirstPage()
        {
            return _pageNodes.Any() && CurrentPage == _pageNodes.First();
        }

        public ClaimStep GetCurrentStep()
        {
            if (CurrentPage == null)
                return ClaimStep;
            return CurrentPage.GetCurrentStep();
        }

        /// <summary>
        /// Compares descendants only and adds under every match. It does not search inside a
        /// matched node.
        /// </summary>
        public void AddPagesToStep(IEnumerable<ClaimStep> pages, ClaimStep claimStep)
        {
            foreach (var node in _pageNodes)
            {
                if (node.ClaimStep == claimStep)
                {
                    node.AddPagesInCurrentPage(pages);
                }
                else
                {
                    node.AddPagesToStep(pages, claimStep);
                }
            }
        }

        /// <summary>
        /// New leaves go to the deepest active node, after its existing children.
        /// </summary>
        public void AddPagesInCurrentPage(IEnumerable<ClaimStep> steps)
        {
            if(CurrentPage == null)
            {
                _pageNodes.AddRange(steps.Select
                    (x => 
                        new PageNode(x))
                    );
                return;
            }

            CurrentPage.AddPagesInCurrentPage(steps);
        }

        public void ClearPagesAtCurrentPage()
        {
            if (CurrentPage == null)
            {
                _pageNodes.Clear();
                return;
            }
            
            CurrentPage.ClearPagesAtCurrentPage();
        }


        /// <summary>
        /// Stops scanning siblings once IsFound is set. Number grows by one per call, so for leaf
        /// children A and B and a search for B it rises by 2.
        /// </summary>
        public void FindPageNode(PageNodeSearch pageNodeSearch)
        {
            if(pageNodeSearch.ClaimStep == ClaimStep)
            {
                pageNodeSearch.IsFound = true;
                pageNodeSearch.PageNode = this;
            }
            else
            {
                foreach(var node in _pageNodes)
                {
                    if (node.ClaimStep == pageNodeSearch.ClaimStep)
                    {
                        pageNodeSearch.IsFound = true;
                        pageNodeSearch.PageNode = node;
                    }
                    else
                    {
                        node.FindPageNode(pageNodeSearch);
                    }
                    if (pageNodeSearch.IsFound)
                        break;
                }
            }
            pageNodeSearch.Number++;
        }


    }


}
