/*
 * Values pair AND or OR with optional bracket markers, BracketOut before the conjunction and
 * BracketIn after it, giving eight combinations numbered 0 to 7.
 */
namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;

public enum EFieldConjunctionLocal {
    AND                    = 0,
    OR                     = 1,
    ANDBracketIn           = 2,
    ORBracketIn            = 3,
    BracketOutAND          = 4,
    BracketOutOR           = 5,
    BracketOutANDBracketIn = 6,
    BracketOutORBracketIn  = 7,
}
