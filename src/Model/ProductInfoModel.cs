/*
 * Holds one product line's title, base price, quantity, discount and total, kept in
 * OrderInfoModel.Details.
 */
using Fennorio.AdobeSign.Interfaces;

namespace Fennorio.AdobeSign.Model
{
    public class ProductInfoModel
    {
        public string Title { get; set; }
        public decimal BasePrice { get; set; }
        public int Quantity { get; set; }
        public decimal Discount { get; set; }
        public decimal Total { get; set; }
    }
}
