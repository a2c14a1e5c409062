/*
 * Builds the correspondence list for the current move, grouped by day, and marks which item is
 * current. GetCorrespondenceData fetches chats and then emails from the communications service. It
 * applies the optional filter parameters, buckets both lists by local calendar date, and turns
 * each date into a group of list items. GetGroup then finds the group holding a chosen item and
 * flags that item as current.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
	public class BaseCorrespondenceViewModel : DocumentPresenterViewModel
	{
		protected ICommunicationsService _communicationsService = Mvx.IoCProvider.Resolve<ICommunicationsService>();
		/// <summary>
		/// Must be assigned before GetCorrespondenceData runs, because its MoveId is read without a
		/// null check.
		/// </summary>
		protected MoveChooserItem _currentMove = null;
		/// <summary>
		/// Optional: when null, the fetched lists are used unfiltered here, though null is still
		/// passed to the service.
		/// </summary>
		protected CorrespondenceFilterParameters _filterParameters = null;
		/// <summary>
		/// Returns the first group containing an item with the given Id, or null if none does;
		/// inside that group only the matching items end up with IsCurrentItem true.
		/// </summary>
		public static CorrespondenceListGroup GetGroup(CorrespondenceListItem item, List<CorrespondenceListGroup> correspondence)
		{
			CorrespondenceListGroup listGroup = null;
			foreach (var l in correspondence)
			{
				if (l.Where((s) => s.Id == item.Id).ToList().Count() > 0)
				{
					// ToList forces the lazy Select to run, so every item is cleared before the
					// match is flagged.
					l.Select((c) => {
						c.IsCurrentItem = false;
						return c;
					}).ToList();
					// TrueForAll is used for its side effect: the assignment yields true, so every
					// matching item is visited.
					l.Where((w) => w.Id == item.Id).ToList().TrueForAll((c) =>
					{
						return c.IsCurrentItem = true;
					});
					listGroup = l;
					break;
				}
			}
			return listGroup;
		}

		protected async Task<List<CorrespondenceListGroup>> GetCorrespondenceData()
		{
			var result = new List<CorrespondenceListGroup>();
			var chats = await _communicationsService.GetChats(_currentMove.MoveId, _filterParameters);
			// A failed call returns an empty list; a failure at the email call likewise discards
			// the chats already fetched.
			if (!ServiceSucceeded) return result;
			if (chats == null) chats = new List<ChatInfo>();
			if (_filterParameters != null)
			{
				if (_filterParameters.FromDate != null)
				{
					// Both date bounds are inclusive and compare calendar dates only.
					chats = chats.Where(s => s.StartTime.Date >= _filterParameters?.FromDate).ToList();
				}
				if (_filterParameters.ToDate != null)
				{
					chats = chats.Where(s => s.StartTime.Date <= _filterParameters?.ToDate).ToList();
				}
				if (_filterParameters.CorrespondenceType != null)
				{
					// Any selected type other than Chat empties the chat list, so only the chosen
					// kind remains.
					if (!(_filterParameters.CorrespondenceType == CorrespondenceType.Chat))
					{
						chats = chats.Where(s => false).ToList();
					}
				}
			}
			var emails = await _communicationsService.GetEmails(_currentMove.MoveId, _filterParameters);
			if (!ServiceSucceeded) return result;
			if (emails == null) emails = new List<EmailInfo>();
			if (_filterParameters != null)
			{
				if (_filterParameters.FromDate != null)
				{
					emails = emails.Where(s => s.MessageTime.Date >= _filterParameters?.FromDate).ToList();
				}
				if (_filterParameters.ToDate != null)
				{
					emails = emails.Where(s => s.MessageTime.Date <= _filterParameters?.ToDate).ToList();
				}
				if (_filterParameters.CorrespondenceType != null)
				{
					if (!(_filterParameters.CorrespondenceType == CorrespondenceType.Email))
					{
						emails = emails.Where(s => false).ToList();
					}
				}
			}
			var chatDatesStructureFirst = from t in chats
							group t by t.StartTime.LocalDateTime.Date into t
							orderby t.Key
							select t;

			var emailDatesStructureFirst = from t in emails
							group t by t.MessageTime.LocalDateTime.Date into t
							orderby t.Key
							select t;

			// Each date from either source appears once, oldest first.
			foreach (var date in (from s in chatDatesStructureFirst.Select(s => s.Key).Union(emailDatesStructureFirst.Select(s => s.Key)) select s).Distinct().OrderBy(s => s))
			{
				var tmpList = new List<CorrespondenceListItem>();
				var firstElement = chatDatesStructureFirst.FirstOrDefault(s => s.Key == date);
				if (firstElement != null)
				{
					tmpList.AddRange(from s in firstElement
									 select new CorrespondenceListItem
									 {
										 CorrespondenceType = CorrespondenceType.Chat,
										 Id = s.Id,
										 Name = $"Chat with {s.Participants?.Aggregate("", (a, b) => (string.IsNullOrEmpty(a) ? "" : (a + ", ")) + b.FullName).TrimEnd(' ').TrimEnd(',')}",
										 StartTime = s.StartTime.LocalDateTime,
										 IsChat = true
									 });
				}
				var secondElement = emailDatesStructureFirst.FirstOrDefault(s => s.Key == date);
				if (secondElement != null)
				{
					tmpList.AddRange(from s in secondElement
									 select new CorrespondenceListItem
									 {
										 CorrespondenceType = CorrespondenceType.Email,
										 Id = s.Id,
										 Name = s.Subject ?? "",
										 StartTime = s.MessageTime.LocalDateTime,
										 IsChat = false
									 });
				}
				// Within a day the newest items come first.
				result.Add(new CorrespondenceListGroup(tmpList.OrderByDescending(c => c.StartTime), new DateTimeOffset(date)));
			}

			return result;
		}
	}
}
