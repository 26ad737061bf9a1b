/*
 * Decimal helpers that round half away from zero, so 2.345 rounded to two decimals gives 2.35
 * rather than 2.34.
 */
using System;

namespace Fennorio.AdobeSign.Helper {
   public class MathHelper {
    public static decimal CalulatePercentDiscount(decimal value, decimal total, int roundDecmials) {
      var discount = default(decimal);
      if (value == decimal.Zero || total == decimal.Zero) {
        discount = default(decimal);
      }
      else {
        // Takes value as a percentage of total: value 10 and total 250 give 2500 / 100 = 25.
        discount = decimal.Divide(decimal.Multiply(value, total), 100);
      }
      return Math.Round(discount, roundDecmials, MidpointRounding.AwayFromZero);
    }

    public static decimal Round(decimal total, int roundDecmials) {
      return Math.Round(total, roundDecmials, MidpointRounding.AwayFromZero);
    }
  }
}
