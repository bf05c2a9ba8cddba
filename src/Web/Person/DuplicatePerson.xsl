<?xml version="1.0" encoding="utf-8"?>
<!-- The persons already on file that the person being edited may be: the "CheckDuplicatePerson"
     export of DuplicatePersonExternalHandler.GetDuplicatePersonXml, one Person element each. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>
  <xsl:param name="ForPrinting"/>
  <xsl:template match="/CheckDuplicatePerson">
    <div class="caption">This person may already be on file. Click a name to use that person.</div>
    <table border="0" width="100%" class="std">
      <xsl:for-each select="Person">
        <tr>
          <td><a href="#" onclick="cyviRix.DuplicatePersonExternalHandler.HandleClick('{@PersonUid}'); return false;"><xsl:value-of select="@LastName"/>, <xsl:value-of select="@FirstName"/></a></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
