/*
 * The constructor and RequestReview both have empty bodies, so calling them has no effect.
 */
using UnityEngine;

public class NativeReviewRequest {

	public NativeReviewRequest() {
	}

	public static void RequestReview () {
	}
}
