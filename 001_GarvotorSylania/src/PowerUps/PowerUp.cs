/*
 * Lists the four power-ups, each tagged with the name used for it in metrics.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps
{
   public enum PowerUp
   {
      [MetricsName("bomb")]
      Bomb,
      /// <summary>
      /// Metrics report DoubleGuess as "chance", not by its enum name.
      /// </summary>
      [MetricsName("chance")]
      DoubleGuess,
      [MetricsName("skip")]
      Skip,
      [MetricsName("time")]
      ExtraTime
   }
}
