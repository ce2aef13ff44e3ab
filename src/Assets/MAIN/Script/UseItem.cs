/*
 * Plain data holder pairing an unsigned 64-bit box ID with a count.
 */
using System;

public class UseItemSendData {
	public UInt64	m_boxID;
	public int		m_count;
}
