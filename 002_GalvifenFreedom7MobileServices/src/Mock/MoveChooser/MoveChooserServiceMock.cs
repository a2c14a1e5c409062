/*
 * Simulates a move-chooser service over three fixed moves held in memory. GetData rebuilds the
 * list on every call. It marks an item current by comparing its MoveId with _currentMoveId, so
 * GetAllMoves and GetCurrentMove reflect the last SetCurrentMove. The field starts at 269, which
 * makes the first item current until another id is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.Services.Mock.MoveChooser
{
    public class MoveChooserServiceMock : IMoveChooserService
    {
        /// <summary>
        /// Returns a freshly built list on each call, so a caller may change it without affecting
        /// later results.
        /// </summary>
        public async Task<List<MoveChooserItem>> GetAllMoves()
        {
            return await Task.FromResult(GetData());
        }

        public async Task<MoveChooserItem> GetCurrentMove()
        {
            // Picks the first item flagged current. If SetCurrentMove stored an id other than 269,
            // 2 or 3, no item matches and the result is null.
            return (await GetAllMoves()).FirstOrDefault(i => i.IsCurrent);
        }

        public async Task SetCurrentMove(MoveChooserItem item)
        {
            // Waits 700 ms before storing, so the new current move is visible only after the
            // returned task completes. A null item throws when MoveId is read after the delay, and
            // that exception is captured in the task.
            await Task.Delay(700);
            _currentMoveId = item.MoveId;
        }

        List<MoveChooserItem> GetData()
        {
            var items = new List<MoveChooserItem>
            {
                new MoveChooserItem
                {
                    // Only this entry fills the origin fields, zip codes and GalvifenRefNumber;
                    // the other two carry destination and move number only.
                    MoveId = 269,
                    IsCurrent = 269 == _currentMoveId,
                    DestinationCity = "Victoria",
                    DestinationProvince = "British Columbia",
                    DestinationCountry = "Canada",
                    DestinationZipCode = "NT ZU 87",
                    OriginCity = "Victoria",
                    OriginProvince = "British Columbia",
                    OriginCountry = "Canada",
                    OriginZipCode = "NP ZT 34",
                    COSDate = DateTime.Now,
                    MoveNumber = "ALBETIA 201612319",
                    GalvifenRefNumber = "897-765-023"
                },
                new MoveChooserItem
                {
                    MoveId = 2,
                    IsCurrent = 2 == _currentMoveId,
                    DestinationCity = "Victoria",
                    DestinationProvince = "British Columbia",
                    DestinationCountry = "Canada",
                    COSDate = DateTime.Now,
                    MoveNumber = "ALBETIA 201612319"
                },
                new MoveChooserItem
                {
                    MoveId = 3,
                    IsCurrent = 3 == _currentMoveId,
                    DestinationCity = "Victoria",
                    DestinationProvince = "British Columbia",
                    DestinationCountry = "Canada",
                    COSDate = DateTime.Now,
                    MoveNumber = "ALBETIA 201612319"
                }
            };

            return items;
        }

        /// <summary>
        /// Read by GetData and written by SetCurrentMove; 269 matches the first mock move.
        /// </summary>
        int _currentMoveId = 269;
    }
}
