using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Xunit;

namespace Tests
{
    public class StockViewTests
    {
        [Fact]
        public void AddCard_OpensALinePerTypeAndJoinsAKnownType()
        {
            var stock = new StockView();

            stock.AddCard(new CardModel(0, new CardMaster(2)), out var firstLine, out var firstIndex);
            stock.AddCard(new CardModel(1, new CardMaster(5)), out var secondLine, out var secondIndex);
            stock.AddCard(new CardModel(2, new CardMaster(2)), out var thirdLine, out var thirdIndex);

            Assert.Equal((0, 0), (firstLine, firstIndex));
            Assert.Equal((1, 0), (secondLine, secondIndex));
            Assert.Equal((0, 1), (thirdLine, thirdIndex));
            Assert.Equal(3, stock.CurrentCount);
        }
    }
}
