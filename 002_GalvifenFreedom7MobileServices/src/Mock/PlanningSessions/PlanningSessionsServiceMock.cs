/*
 * Declares a planning-sessions mock that holds no data. Its constructor calls SetupMockData, whose
 * body is empty, so constructing it has no other effect.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Contracts;
namespace Galvifen.Freedom7.Mobile.Services.Mock.PlanningSessions
{
    public class PlanningSessionsServiceMock
    {
        public PlanningSessionsServiceMock()
        {
            SetupMockData();
        }

        public void SetupMockData()
        {
        }
    }
}
