/*
 * Lists the labels used with FactoryLabel, each with a Description string equal to its own name.
 * The members take implicit integer values by declaration position, starting at 0 for MA000, so
 * inserting or moving a member renumbers every later one.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
namespace Soldetia.PC7000.Service.Components
{
    public enum Types
    {
        [Description("MA000")]
        MA000,
        [Description("MA010")]
        MA010,
        [Description("MA010X")]
        MA010X,
        /// <summary>
        /// The doubled parentheses are only grouping; the string is the same as with single ones.
        /// </summary>
        [Description(("MA200"))]
        MA200,
        [Description(("MA205"))]
        MA205,
        [Description(("MA220"))]
        MA220,
        /// <summary>
        /// Declared before MA220X, so its integer value is one less than MA220X's and the order is
        /// not strictly by label.
        /// </summary>
        [Description("MA250")]
        MA250,
        [Description(("MA220X"))]
        MA220X,
        [Description(("MA300"))]
        MA300,
        [Description(("MA302"))]
        MA302,
        [Description(("MA310"))]
        MA310,
        [Description(("MA312"))]
        MA312,
        [Description(("MA313"))]
        MA313,
        [Description(("MA319"))]
        MA319,
        [Description("MA320")]
        MA320,
        [Description("MA325")]
        MA325,
        [Description("MA330")]
        MA330,
        [Description("MA332")]
        MA332,   
        [Description("MA340")]
        MA340,
        [Description("MA350")]
        MA350,
        [Description("MA360")]
        MA360,
        [Description(("MA400"))]
        MA400,
        [Description(("MA410"))]
        MA410,
        [Description(("MA419"))]
        MA419,      
        [Description("MA420")]
        MA420,
        [Description("MA430")]
        MA430,
        [Description("MA440")]
        MA440,      
        [Description("MA450")]
        MA450,
        [Description("MA460")]
        MA460,
        [Description("MA500")]
        MA500,
        [Description("MA510")]
        MA510,
        [Description(("MA600"))]
        MA600,
        [Description(("MA605"))]
        MA605,
        [Description("MA610")]
        MA610,
        [Description("MA619")]
        MA619,      
        [Description("MA620")]
        MA620,
        [Description("MA630")]
        MA630,
        [Description("MA640")]
        MA640,      
        [Description("MA650")]
        MA650,
        [Description("MA660")]
        MA660,
        [Description("MA700")]
        MA700,
        /// <summary>
        /// Last member, so its integer value is 41, one less than the 42 members.
        /// </summary>
        [Description("MA999")]
        MA999
    }
    
 }
