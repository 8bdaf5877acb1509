/*
 * Builds a city with three occupied cells and checks builder availability, build-site validation,
 * cell suggestion, storehouse capacity and which cells may be cancelled.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using Xunit;

namespace Flibustiers.Tests
{
    public class CityManagerTests
    {
        [Fact]
        public void CityAnswersBuildersCellsAndCapacity()
        {
            var gd = new GameDataStorage(GameDataStorageTests.MakeData());
            var city = new TestCity(2);
            city.Put(0, BuildingType.Citadel, 2);
            city.Put(26, BuildingType.StoreHouse, 2);
            city.Put(27, BuildingType.StoreHouse, 1, BuildingCellState.Upgrading);

            // With cell 27 upgrading, the test expects no free builder unless the argument is
            // true.
            Assert.False(city.CheckForAvailableBuilders(false));
            Assert.True(city.CheckForAvailableBuilders(true));

            // Cells 3 and 60 are rejected as invalid ids and 26 as occupied, while empty cell 28
            // passes with Empty and is also the cell suggested.
            Assert.Equal(ErrorMessageId.InvalidCellId, city.CanBuildThere(gd, new CityCellId(3), BuildingType.Workshop));
            Assert.Equal(ErrorMessageId.CannotBuildHere, city.CanBuildThere(gd, new CityCellId(26), BuildingType.Workshop));
            Assert.Equal(ErrorMessageId.InvalidCellId, city.CanBuildThere(gd, new CityCellId(60), BuildingType.Workshop));
            Assert.Equal(ErrorMessageId.Empty, city.CanBuildThere(gd, new CityCellId(28), BuildingType.Workshop));
            Assert.Equal(28, city.SuggestCellforBuilding(gd, BuildingType.Workshop).Id);

            Assert.Equal(3500UL, city.GetCapacitiesOfCities(gd)[BuildingType.StoreHouse]);
            // The upgrading cell 27 can be cancelled, while the normal storehouse at 26 cannot.
            Assert.Equal(ErrorMessageId.Empty, city.CanCancel(gd, new CityCellId(27)));
            Assert.Equal(ErrorMessageId.CannotCancel, city.CanCancel(gd, new CityCellId(26)));
        }
    }
}
