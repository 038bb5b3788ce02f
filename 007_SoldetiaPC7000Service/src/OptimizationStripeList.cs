/*
 * Places rectangles on a board in stripes that run across the board's full width. Insert offers
 * each rectangle to the existing stripes in list order and creates a new stripe when none of them
 * accepts it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Soldetia.PC7000.Service
{
    class OptimizationStripeList
    {
        private List<OptimizationStripe> stripes;
        public List<OptimizationStripe> Stripes
        {
            get { return stripes; }
            set { stripes = value; }
        }

        private Size boardSize;

        public OptimizationStripeList(Size size)
        {
            boardSize = new Size(size.Width, size.Height);
            Stripes = new List<OptimizationStripe>();
        }

        /// <summary>
        /// The first stripe whose AddRect returns true takes the rectangle and the loop stops, so
        /// earlier stripes are always filled first.
        /// </summary>
        public void Insert(Interface.OptimizationComponents.Rect rect, double sawbladewidth)
        {
            if (Stripes.Any())
            {
                for (int i = 0; i < Stripes.Count; i++)
                {
                    if (Stripes[i].AddRect(rect))
                    {
                        break;
                    }
                    else
                    {
                        if (Stripes.Count == i + 1)
                        {
                            // The new stripe gets the rectangle's height, so AddRect marks the
                            // rectangle as Single and places it at the stripe's start.
                            Stripes.Add(new OptimizationStripe(boardSize.Width, rect.Height, sawbladewidth));
                            Stripes.Last().AddRect(rect);
                            break;
                        }
                    }
                }
            }
            else
            {
                Stripes.Add(new OptimizationStripe(boardSize.Width, rect.Height, sawbladewidth));
                Stripes.Last().AddRect(rect);
            }
        }
    }
}
