namespace Brimera.CarreWebComponents.BackOffice.Stock.Resources {
    
    
    public sealed class StockText {
    }
}
