/*
 * Turns one split input row per call into a part record for the head area of a plan. Each ParseMA…
 * method reads a name, a length and a width from columns 1 to 3, collects trailing integer pairs
 * into an IdList, and adds the new part to the last strip of the Laengskopf of plan number
 * planzaehler. Right after adding, the method finds the part again at index zaehler in that
 * strip's BauteilList and attaches a Rectangle with stroke 0.3 and the same length and width. The
 * returned zaehler, one higher than passed in, must be fed into the next call so the index keeps
 * matching the part just added. MA610 to MA640 fix the texture to Normal and read pairs from
 * column 4, while MA631 to MA661 take a texture code from column 4 and read pairs from column 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
    
        /// <summary>
        /// For the row [x, "A1", "120", "80", "7", "2", "9", "1"], the part is 120 long and 80 wide
        /// and the pairs give {7: 2, 9: 1}.
        /// </summary>
        public int ParseMA640(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            // Trailing columns must come in key and value pairs: an odd count makes column[j + 1]
            // run past the end of the array, and a repeated key makes Dictionary.Add throw.
            for (int j = 4; j < column.Count(); j = j + 2)
            {
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            // planzaehler counts from 1, so plan 1 is PlanList[0]; Last() throws on an empty
            // StreifenList, so a strip must exist before any part row arrives.
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            // Every part starts at X = 0 and Y = 0, and with no pairs IdList gets a new empty Dict
            // instead of one built from the dictionary.
            MA641 rect = new MA641()
            {
            
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = TextureType.Normal,
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            // Has to happen before the rectangle step, which reads this part back out of the strip
            // by index.
            streifen.AddBauteil(rect);
      
            // Takes the same last strip again and indexes BauteilList with zaehler, so zaehler
            // must equal the position AddBauteil gave rect; if it does not, the rectangle lands on
            // a different part or the index is out of range.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            // One past the part just handled; the caller passes it back in for the next row of
            // this strip.
            zaehler++;
return zaehler;
        }

        /// <summary>
        /// Same steps as ParseMA640: cost pairs begin at column 4 and the texture is always Normal.
        /// </summary>
        public int ParseMA630(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 4; j < column.Count(); j = j + 2)
            {
                // Both halves of each pair go through Parseint, so a row with columns 4 to 7 of
                // "3", "1", "5", "2" yields {3: 1, 5: 2}.
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            // The target is always the newest strip of the plan's Laengskopf.
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA631 rect = new MA631()
            {
             
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = TextureType.Normal,
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);
        
            // The Rectangle repeats the length and width parsed from columns 2 and 3, with a fixed
            // stroke thickness of 0.3.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            // The caller relies on this increment to keep zaehler in step with BauteilList.
            zaehler++;
            return zaehler;
        }
        /// <summary>
        /// Builds an MA626 from columns 1 to 3, with Normal texture and cost pairs from column 4
        /// on.
        /// </summary>
        public int ParseMA625(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 4; j < column.Count(); j = j + 2)
            {
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            // Both this lookup and the one at the rectangle step resolve to the same strip,
            // because nothing is added to StreifenList in between.
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA626 rect = new MA626()
            {                           
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = TextureType.Normal,
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);
          
            // The indexed write assumes zaehler is the slot of the MA626 just added.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
            return zaehler;
        }
        /// <summary>
        /// Builds an MA621 the same way: name, length and width from columns 1 to 3, with cost
        /// pairs after them.
        /// </summary>
        public int ParseMA620(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 4; j < column.Count(); j = j + 2)
            {
                // A row with only four columns skips the loop and leaves the dictionary empty.
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA621 rect = new MA621()
            {
              
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = TextureType.Normal,
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);
      
            // Attaches the drawing rectangle to the entry at zaehler in the last strip.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
            return zaehler;
        }
        /// <summary>
        /// Builds an MA611 from the row, with Normal texture and cost pairs starting at column 4.
        /// </summary>
        public int ParseMA610(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 4; j < column.Count(); j = j + 2)
            {
                // Keys must be unique within the row, or Dictionary.Add throws before the part is
                // created.
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA611 rect = new MA611()
            {            
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = TextureType.Normal,
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },             
            };
            streifen.AddBauteil(rect);

            // Runs after AddBauteil so the entry at index zaehler already exists.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
            return zaehler;
        }
        /// <summary>
        /// Column 4 carries a texture code, so cost pairs start at column 5; for [x, "B", "100",
        /// "50", "1", "3", "4"] the texture is (TextureType)1 and the pairs give {3: 4}.
        /// </summary>
        public int ParseMA661(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            // Starting at 5, the trailing columns again must be even in number.
            for (int j = 5; j < column.Count(); j = j + 2)
            {
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            // The int cast to TextureType is not range-checked by C#, so any number in column 4 is
            // stored as is.
            MA661 rect = new MA661()
            {
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = (TextureType)Parseint(column[4]),
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);

            // The rectangle takes only the size; the texture read above is not passed to it.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
return zaehler;
        }
        /// <summary>
        /// Builds an MA651 with the texture taken from column 4 and cost pairs from column 5 on.
        /// </summary>
        public int ParseMA651(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 5; j < column.Count(); j = j + 2)
            {
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            // planzaehler must be between 1 and the number of plans, or PlanList indexing fails.
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA651 rect = new MA651()
            {
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = (TextureType)Parseint(column[4]),
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);

            // zaehler has to point at the MA651 just added.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
return zaehler;
        }

        /// <summary>
        /// Builds an MA641 with the texture code from column 4; a row of exactly five columns
        /// yields an empty IdList.
        /// </summary>
        public int ParseMA641(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 5; j < column.Count(); j = j + 2)
            {
                // For columns 5 to 8 of "2", "6", "8", "1", the dictionary becomes {2: 6, 8: 1}.
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));
            }
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA641 rect = new MA641()
            {
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = (TextureType)Parseint(column[4]),
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },

            };
            streifen.AddBauteil(rect);

            // The rectangle is sized from the same columns 2 and 3 as the part.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            zaehler++;
            return zaehler;
        }
        /// <summary>
        /// Builds an MA631 with the texture code from column 4 and cost pairs from column 5 on.
        /// </summary>
        public int ParseMA631(string[] column, Plaene plaene, int planzaehler, int kopfplanstreifenzaehler, Guid guid1, int zaehler)
        {
            var kostentraeger = new Dictionary<int, int>();
            for (int j = 5; j < column.Count(); j = j + 2)
            {
                kostentraeger.Add(Parseint(column[j]), Parseint(column[j + 1]));

            }
            IStreifen streifen = plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last();

            MA631 rect = new MA631()
            {
                Bezeichnung = column[1],
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3]),
                Texture = (TextureType)Parseint(column[4]),
                X = 0,
                Y = 0,
                IdList = kostentraeger.Any() ? new Dict(kostentraeger) : new Dict(),
                guid = new List<Guid>() { guid1 },
            };
            streifen.AddBauteil(rect);

            // Puts the rectangle on the part at zaehler, which must be the part just added.
            plaene.PlanList[planzaehler - 1].Laengskopf.StreifenList.Last().BauteilList[zaehler].rect = new Rectangle()
            {
                StrokeThickness = 0.3,
                Laenge = Parsedouble(column[2]),
                Breite = Parsedouble(column[3])

            };


            // Passes back the index for the next part row of this strip.
            zaehler++;
return zaehler;
        }


    }
}
