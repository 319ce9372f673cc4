/*
 * One step of the database restructure, exported through MEF: it says whether the database must
 * be upgraded to its version and does the upgrade. Steps of the library are also ILibRestructuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelneVan.Aos.Base {
   public interface ILibRestructureToVersion {
      string FriendlyDescription { get; }
      string NewDbVersion { get; }
      bool HasToUpgradeToVersion(string valCurrentVersionInDb);
      void UpgradeToNewVersion(string valCurrentVersionInDb, BackgroundWorker valWorker);
   }

   public interface ILibRestructuration {
   }

   /// <summary>
   /// The same step exported twice is one step: steps are equal when their type is.
   /// </summary>
   public class RestructureToVersionComparer : IEqualityComparer<Lazy<ILibRestructureToVersion>> {
      public bool Equals(Lazy<ILibRestructureToVersion> x, Lazy<ILibRestructureToVersion> y) {
         return x.Value.GetType() == y.Value.GetType();
      }

      public int GetHashCode(Lazy<ILibRestructureToVersion> obj) {
         return obj.Value.GetType().GetHashCode();
      }
   }
}
