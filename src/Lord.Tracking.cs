// Imported by MatchInfoScreen; nothing of it is used.
namespace Lord.Tracking { }
