/*
 * Turns one split input record into a wooden part and attaches it to the current plan's last
 * strip. Each of the five public methods handles one record kind and differs from the others only
 * in which part types it creates. A KopfPlan gets the part in its Querkopf strips; any other plan
 * gets a "Q" type in its own strips. Every method reads the name from column[1], the sizes from
 * column[2] and column[3], and ID/count pairs from column[4] on, then attaches a Rectangle with
 * stroke thickness 0.3 to the part it just added. The caller keeps the running part index zaehler
 * and must pass back the returned value so the next record reaches the next part.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using System.Collections.Generic;
using System.Linq;
using Rectangle = Soldetia.PC7000.Model.PlanProcessModel.Rectangle;
using TextureType = Soldetia.PC7000.Model.Interface.PlanProcessModel.TextureType;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// planzaehler and kopfplanstreifenzaehler are one-based positions, since the code
        /// subtracts 1 before indexing. zaehler is the zero-based index the new part is expected to
        /// take in the strip's BauteilList. Both branches return zaehler + 1.
        /// </summary>
        public int ParseMA460(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            // The run-time type of the current plan chooses the target. A KopfPlan receives the
            // part in its Querkopf strips as an MA461; any other plan receives it in its own
            // strips as an MA460Q.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var idlist = new Dictionary<int, int>();
                // Columns from index 4 on are read as (ID, count) pairs. For column = [x, "A",
                // "120", "2400", "7", "2", "9", "1"] the loop runs for index 4 and 6 and yields
                // {7: 2, 9: 1}. An unpaired trailing column makes column[index + 1] throw
                // IndexOutOfRangeException. An ID that parses to a key already present makes
                // Dictionary.Add throw ArgumentException.
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                // No strip is created here, so Enumerable.Last throws InvalidOperationException
                // when the Querkopf has no strips yet.
                IStreifen aktuellerkopfStreifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                // The part takes column[2] as Breite and column[3] as Laenge, starts at X = 0 and
                // Y = 0, and always uses wood texture. A record with no pairs gets an empty Dict,
                // and guid holds only guid1.
                var newrect = new MA461()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerkopfStreifen.AddBauteil(newrect);
                // The rectangle is reached by position rather than through newrect. This relies on
                // kopfplanstreifenzaehler - 1 naming the same strip that Last() returned, and on
                // the new part sitting at index zaehler. In this branch the rectangle takes
                // column[2] as Laenge and column[3] as Breite, the reverse of the part's own
                // fields.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                // Advancing the index lets the next record of the same strip set the rectangle on
                // its own BauteilList entry instead of overwriting this one.
                zaehler++;
            }
            else
            {
                var idlist = new Dictionary<int, int>();
                // Same pair reading and the same failure cases as in the KopfPlan branch.
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                // Outside a KopfPlan the part goes to the plan's own last strip, and the Querkopf
                // is not touched.
                IStreifen aktuellerStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var newrect = new MA460Q()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerStreifen.AddBauteil(newrect);
                // Here kopfplanstreifenzaehler indexes the plan's own StreifenList. The rectangle
                // keeps Breite and Laenge in the same order as the part, so a 120 by 2400 record
                // gives Breite 120 and Laenge 2400.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3])
                };
                zaehler++;
            }
            // The caller must keep this value and pass it in with the next record; passing the old
            // value would set the rectangle on an earlier part again.
            return zaehler;
        }

        /// <summary>
        /// Same steps as ParseMA460, creating an MA451 for a KopfPlan and an MA450Q otherwise.
        /// </summary>
        public int ParseMA450(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            // The plan type alone decides between the Querkopf strips and the plan's own strips.
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerkopfStreifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var newrect = new MA451()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerkopfStreifen.AddBauteil(newrect);
                // As in ParseMA460, the Kopf rectangle swaps the two sizes, with column[2] as
                // Laenge and column[3] as Breite.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }
            else
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var newrect = new MA450Q()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerStreifen.AddBauteil(newrect);
                // The plain-plan rectangle keeps column[2] as Breite and column[3] as Laenge.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3])
                };
                zaehler++;
            }
            // Returns the next free part index for the caller's next record.
            return zaehler;
        }

        /// <summary>
        /// Same steps as ParseMA460, creating an MA441 for a KopfPlan and an MA440Q otherwise.
        /// </summary>
        public int ParseMA440(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                // Throws if the Querkopf holds no strip, because Last() needs at least one
                // element.
                IStreifen aktuellerkopfStreifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var newrect = new MA441()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerkopfStreifen.AddBauteil(newrect);
                // Positional lookup again: strip kopfplanstreifenzaehler - 1, part zaehler, with
                // the sizes swapped relative to the MA441.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }
            else
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var newrect = new MA440Q()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerStreifen.AddBauteil(newrect);
                // Positional lookup in the plan's own strips, with the sizes in the same order as
                // the MA440Q.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3])
                };
                zaehler++;
            }
            return zaehler;
        }

        /// <summary>
        /// Same steps as ParseMA460, creating an MA431 for a KopfPlan and an MA430Q otherwise.
        /// </summary>
        public int ParseMA430(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerkopfStreifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var newrect = new MA431()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerkopfStreifen.AddBauteil(newrect);
                // Column[2] becomes Laenge and column[3] becomes Breite of the rectangle, the
                // reverse of the MA431 fields.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }
            else
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var newrect = new MA430Q()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerStreifen.AddBauteil(newrect);
                // An out-of-range kopfplanstreifenzaehler or zaehler throws here after the part
                // has already been added.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3])
                };
                zaehler++;
            }
            return zaehler;
        }

        /// <summary>
        /// Same steps as ParseMA460, creating an MA421 for a KopfPlan and an MA420Q otherwise.
        /// </summary>
        public int ParseMA420(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, System.Guid guid1, int zaehler)
        {
            if (plaene.PlanList[planzaehler - 1] is KopfPlan)
            {
                var idlist = new Dictionary<int, int>();
                // A record with only four columns skips the loop and leaves an empty Dict on the
                // part.
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerkopfStreifen = plaene.PlanList[planzaehler - 1].Querkopf.StreifenList.Last();
                var newrect = new MA421()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };
                aktuellerkopfStreifen.AddBauteil(newrect);
                // Rectangle sizes are swapped relative to the MA421, as in every KopfPlan branch
                // of this class.
                plaene.PlanList[planzaehler - 1].Querkopf.StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Laenge = Parsedouble(column[2]),
                    Breite = Parsedouble(column[3])
                };
                zaehler++;
            }
            else
            {
                var idlist = new Dictionary<int, int>();
                for (int index = 4; index < column.Count(); index = index + 2) // ID und Anzahl einlesen
                { idlist.Add(Parseint(column[index]), Parseint(column[index + 1])); }

                IStreifen aktuellerStreifen = plaene.PlanList[planzaehler - 1].StreifenList.Last();
                var newrect = new MA420Q()
                {
                    Bezeichnung = column[1],
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3]),
                    Texture = TextureType.Holz,
                    X = 0,
                    Y = 0,
                    IdList = idlist.Any() ? new Dict(idlist) : new Dict(),
                    guid = new List<System.Guid>() { guid1 }
                };

                aktuellerStreifen.AddBauteil(newrect);
                // The rectangle keeps the MA420Q's Breite and Laenge order.
                plaene.PlanList[planzaehler - 1].StreifenList[kopfplanstreifenzaehler - 1].BauteilList[zaehler].rect = new Rectangle
                {
                    StrokeThickness = 0.3,
                    Breite = Parsedouble(column[2]),
                    Laenge = Parsedouble(column[3])
                };
                zaehler++;
            }

            // Returns zaehler + 1 for the caller's next record.
            return zaehler;
        }
    }
}
