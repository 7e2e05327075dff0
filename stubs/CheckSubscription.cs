// Stand-in for the store's subscription check: there is no store here, so no subscription is active.
public static class CheckSubscription
{
	public static bool isSubscriptionActive;
}
