/* Stand-in for the game's iOS native plugin (the functions LSNativeCall imports from
   "__Internal"): each call is printed to stdout. Built into lib__Internal.so. */
#include <stdio.h>

void showLeaderboard(const char *leaderboardID)
{
	printf("native: showLeaderboard(%s)\n", leaderboardID);
	fflush(stdout);
}

void UIActivityVC(const char *text)
{
	printf("native: UIActivityVC(%s)\n", text);
	fflush(stdout);
}

/* C# marshals its bool return as a 4-byte int. Nothing is posted. */
int TwitterPost(const char *text)
{
	printf("native: TwitterPost(%s)\n", text);
	fflush(stdout);
	return 0;
}

void ShowAlert(const char *title, const char *message, const char *okLabel)
{
	printf("native: ShowAlert(%s | %s | %s)\n", title, message, okLabel);
	fflush(stdout);
}
